using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Import;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Tolerance;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// The metrology building as the commands drive it: import, dimension, save and load.
    /// </summary>
    public class MetrologyBuildingTests
    {
        static List<Cubby> Import(MetrologyBuilding bld, params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllLines(path, lines);
            try
            {
                var details = new FileParseDetails { DelimeterType = DelimeterType.Comma };
                details.FieldsToImport.AddRange(new[] { ImportField.Name, ImportField.X, ImportField.Y, ImportField.Z });
                details.FileUnits = bld.Converter.BuildingUnits;
                return bld.ImportFile(path, details, new ImportTargetOptions(), new NTransform());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ImportedPointsLandInTheBuilding()
        {
            var bld = new MetrologyBuilding();
            var cubbies = Import(bld, "P1,1,2,3", "P2,4,5,6");
            var points = cubbies.Select(c => c.GetToy()).OfType<PointToy>().ToList();
            Assert.Equal(new[] { "P1", "P2" }, points.Select(p => p.Name));
            Assert.Equal(new NVector3(4, 5, 6), points[1].Point);
        }

        static (MetrologyBuilding bld, LinearDimensionFeatureToy dim) BuildDimension()
        {
            var bld = new MetrologyBuilding();
            var dim = (LinearDimensionFeatureToy)bld.AddLinearDimensionFeature("D1").GetToy();
            foreach (var p in Import(bld, "P1,0,0,0", "P2,10,0,0").Select(c => c.GetToy()).OfType<PointToy>())
                dim.GetInputBucket().AddChild(new Cubby(p));
            bld.ComputeEngine.DemandSweep();
            return (bld, dim);
        }

        static TolResult Check(LinearDimensionFeatureToy dim, double tolerance)
        {
            var id = new CriteriaId(Criteria.Length);
            dim.CriteriaNominalOverrides = new Dictionary<CriteriaId, double> { [id] = 10.05 };
            foreach (var c in dim.GetCriteriaSetInFrame(new NTransform()))
                dim.CriteriaTolerances[c.Id] = SetToleranceDeviation.CreateSymmetric(tolerance);
            return dim.GetTolerancedCriteriaSetInFrame(new NTransform(), null).First(c => c.Criteria.Id.Equals(id)).ToleranceResult.Result;
        }

        [Fact]
        public void LinearDimensionBetweenTwoPointsPassesOrFailsItsTolerance()
        {
            var (_, dim) = BuildDimension();
            Assert.Equal(10, dim.GetActual().Length, 9);
            Assert.Equal(TolResult.Pass, Check(dim, 0.1));
            Assert.Equal(TolResult.Low, Check(dim, 0.01));
        }

        [Fact]
        public void SavedBuildingLoadsBackWithTheSameContent()
        {
            var (bld, _) = BuildDimension();
            using var ms = new MemoryStream();
            using (var bw = new BinaryWriter(ms, System.Text.Encoding.Default, true))
            {
                bw.Write(MetrologyBuilding.FileHeader);
                bw.Write((ushort)1);
                bw.Write("1.1.1.1");
                bw.Write(DateTime.Now.ToBinary());
            }
            BlurSerializer.Serialize(ms, bld, true);
            ms.Position = 0;
            Assert.True(MetrologyBuilding.GetFileVersionAndSavedDate(ms, out _, out _));
            var loaded = (MetrologyBuilding)BlurSerializer.Deserialize(ms, true);

            var points = loaded.DataNode.GetChildToysOfTypeAndDrillContainers<PointToy>();
            Assert.Equal(new[] { "P1", "P2" }, points.Select(p => p.Name).OrderBy(n => n));
            Assert.Contains(points, p => p.Point == new NVector3(10, 0, 0));
            var dim = loaded.DataNode.GetChildToysOfTypeAndDrillContainers<LinearDimensionFeatureToy>().Single();
            loaded.ComputeEngine.DemandSweep();
            Assert.Equal(10, dim.GetActual().Length, 9);
        }

        [Theory]
        [InlineData()]
        [InlineData("P1;abc;0;0", "not a point")]
        public void EmptyOrMalformedImportAddsNothing(params string[] lines)
        {
            var bld = new MetrologyBuilding();
            var cubbies = Import(bld, lines);
            Assert.Empty(cubbies.Select(c => c.GetToy()).OfType<PointToy>());
            Assert.Empty(bld.DataNode.GetChildToysOfTypeAndDrillContainers<PointToy>());
        }
    }
}
