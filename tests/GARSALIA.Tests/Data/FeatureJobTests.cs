using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using static GARSALIA.Tests.Fitting.FitTestData;

namespace GARSALIA.Tests.Data
{
    /// <summary>Features computed from made-up points as the feature commands build them (jobs 16, 25/31).</summary>
    public class FeatureJobTests
    {
        private readonly MetrologyBuilding _bld = new MetrologyBuilding();
        private readonly NTransform _frame = TiltedFrame();

        public FeatureJobTests() => InstallBootstrapperProviders();

        [Fact]
        public void CaliperBetweenTwoPlanesOfPointsMeasuresTheirDistance()
        {
            var caliper = (CaliperFeatureToy)_bld.AddCaliperToy(_bld.DataNode, "Caliper1").GetToy();
            var lower = AddPoints(_bld, "Lower", OnPlane(_frame, 20).Select(f => f.pt));
            var upper = AddPoints(_bld, "Upper", OnPlane(_frame * new NTransform(new NVector3(0, 0, 10)), 20, 5).Select(f => f.pt));
            var plane = _bld.AddToy(_bld.DataNode, "Plane1", new PlaneToy { BoundedPlaneGeom = new BoundedPlane(new Plane(_frame)), Valid = true });

            // As the caliper's steps do: each pad's location into its reference bucket, the picked points into its
            // actual bucket, the direction feature into the first pad's direction bucket.
            caliper.GetFirstPadReferenceBucket().AddChild(new Cubby(new PointToyBase { Point = _frame * new NVector3(7, 4, 0) }), true, true);
            caliper.GetSecondPadReferenceBucket().AddChild(new Cubby(new PointToyBase { Point = _frame * new NVector3(7, 4, 10) }), true, true);
            Copy(_bld, lower, caliper.GetFirstPadActualBucket());
            Copy(_bld, upper, caliper.GetSecondPadActualBucket());
            Copy(_bld, new[] { plane }, caliper.GetFirstPadDirectionBucket());
            _bld.ComputeEngine.DemandSweep();

            Assert.False(caliper.Dirty);
            Assert.True(caliper.GetCaliperToy().Valid);
            Assert.Equal(10, caliper.GetCaliperToy().Actual.Length, 2 * 2 * Noise);
            var pad = (PointToy)caliper.GetSecondPadCriticalPoint().GetActualPhysicalToy();
            Assert.True(pad.Valid);
            Assert.Equal(10, _frame.GetZAxis().Dot(pad.Point - _frame.GetTranslation()), 2 * 2 * Noise);
        }

        [Fact]
        public void MeasuredTargetSetAsNominalBecomesAPointFeatureWithThatNominal()
        {
            var group = _bld.AddPointGroup("Measured");
            var target = (TargetToy)_bld.AddMeasurement(group, "T1", new ObservationXyz { Measurement = new NVector3(1, 2, 3) }, AddInstrument(_bld)).GetToy();
            _bld.ComputeEngine.DemandSweep();
            var measured = target.Point;

            // As PointsToPointFeaturesCommand does with SetAsNominal.
            var feature = _bld.ReplacePointToyWithFeature(target, MetrologyBuilding.PointConversionMode.SetAsNominal, out _);
            _bld.ComputeEngine.DemandSweep();

            Assert.Same(feature, Assert.Single(group.GetToy().GetDirectChildToys()));
            Assert.IsType<PointBehavior>(feature.Behavior);
            var nominal = Assert.IsType<PointToy>(feature.GetNominal());
            Assert.True(nominal.Point.Distance(measured) < 1e-9);
        }
    }
}
