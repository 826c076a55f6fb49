using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using GARSALIA.Data.Metrology.Physical_Toys;

namespace GARSALIA.Tests.Fitting
{
    /// <summary>
    /// An edge point as CreateEdgePointConstructionCommand makes it when Extract CAD points passes the sole
    /// cloud: the CAD model, the CAD selection point as locator and the cloud in its input, on the method the
    /// command sets.
    /// </summary>
    public class EdgePointConstructionTests
    {
        [Fact]
        public void EdgePointFromCadAndCloudIsValidatedAndLooksForItsCadEdge()
        {
            var bld = new MetrologyBuilding();
            var cloud = (Cloud)bld.AddCloud(bld.DataNode, "Cloud1", CloudType.Imported).GetToy();
            cloud.AddDataInWorld(new CloudData(new[] { new NVector3(1, 2, 3), new NVector3(1, 2, 4) }));
            var behavior = new EdgePointBehavior { DesiredConstructionMethod = ConstructionMethod.ScanEdgePointBK };
            behavior.EdgePointBehaviorSettings.CadPrimaryFaceEntityPath = "0/1/2";
            var con = FitTestData.AddConstruction(bld, behavior);
            bld.AddCubby(con.GetInputBucket(), new CADToy(new CADModelTestDouble()));
            bld.AddCubby(con.GetInputBucket(), new PointToyBase { Point = new NVector3(1, 2, 3), WasExtractedFromCad = true });
            bld.AddCubby(con.GetInputBucket(), cloud);
            bld.ComputeEngine.DemandSweep();

            // The inputs validate (no throw); the stand-in model has no face to find the nominal edge on.
            Assert.Equal(Strings.Failed_To_Compute_Nominal_Edge_Point, con.InvalidComputationReason);
        }
    }
}
