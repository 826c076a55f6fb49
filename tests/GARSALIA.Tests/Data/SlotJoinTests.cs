using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using static GARSALIA.Tests.Fitting.FitTestData;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// Features and checks built as the commands build them: a GD&amp;T check with its datum, a measured point
    /// feature, a point projector, a caliper between two pads and a measured target set as nominal. Each child slot
    /// is made, named and found under the one value both sides share.
    /// </summary>
    public class SlotJoinTests
    {
        private readonly MetrologyBuilding _bld = new MetrologyBuilding();
        private readonly NTransform _frame = TiltedFrame();

        public SlotJoinTests() => InstallBootstrapperProviders();

        [Fact]
        public void GdtCheckAndDatumOnAFittedCylinderStandInTheTree()
        {
            var datum = (GeometryConstruction)AddConstruction(_bld, new CylinderBehavior(), AroundAxis(_frame, 5, 36, [0, 4, 8, 12]).Select(f => f.pt));
            datum.DatumLabel = "A";
            var cylinder = (GeometryConstruction)AddConstruction(_bld, new CylinderBehavior(),
                AroundAxis(_frame * new NTransform(new NVector3(30, 0, 0)), 3, 36, [0, 5, 10], 7).Select(f => f.pt));
            Assert.True(cylinder.GetActualPhysicalToy().Valid);

            // As AddGDTCheckCommand does: the feature's checks bucket, made when missing, takes the new check.
            var bucket = cylinder.GetPrescribedChild(PrescribedChild.checks) ?? cylinder.MakePrescribedChild(PrescribedChild.checks);
            var check = new GDTCheckParallelismToy();
            _bld.AddToy(bucket, check.DescriptiveName, check);
            // As AddSingleGDTDatumCommand does for the primary datum the script names: the datum copied into the bucket.
            var datumBucket = check.GetPrescribedChildOrAdd(PrescribedChild.PrimaryDatumVar);
            Copy(_bld, new[] { datum.GetFirstHolderOfMe() }, datumBucket.GetToy());
            _bld.ComputeEngine.DemandSweep();

            Assert.Contains(check, cylinder.GetGDTBucket().GetDirectChildToys());
            Assert.Same(datumBucket.GetToy(), check.GetDatumBucketPrimary());
            Assert.Same(datum, check.GetPrimaryAndSecondaryDatums(GDTDatumOrder.PrimarySecondaryTertiary).PrimaryDatum);
            Assert.Equal(Strings.Primary_Datums, datumBucket.GetToy().Name);
            // Its outputs are the other checks in the feature's GD&T bucket.
            Assert.Contains(cylinder.GetGDTBucket().GetDirectChildToys().OfType<GDTCheckCylindricityToy>().Single(), check.GetOutputs());
            // The check was evaluated: the GD&T analysis stand-in answers unknown, which the check reports as a fail.
            Assert.IsType<GDTEvalUnknown>(check.LastEvalResults);
            Assert.Equal(Strings.Fail, check.InvalidComputationReason);
        }

        [Fact]
        public void MeasurementOfAPointFeatureGoesIntoANewTarget()
        {
            var inst = AddInstrument(_bld);
            var point = AddConstruction(_bld, new PointBehavior());

            var cubby = _bld.AddMeasurement(point.GetInputBucket(), "P1", new ObservationXyz { Measurement = new NVector3(1, 2, 3) }, inst);
            _bld.ComputeEngine.DemandSweep();

            var target = Assert.IsType<TargetToy>(cubby.GetToy());
            Assert.Single(target.GetObservations());
            var measured = inst.InstTrans * new NVector3(1, 2, 3);
            Assert.True(target.Point.Distance(measured) < 1e-9);
            Assert.True(((PointToy)point.GetActual()).Point.Distance(measured) < 1e-9);
        }

        [Fact]
        public void PointProjectorProjectsItsPointsToThePlaneTarget()
        {
            var projector = AddConstruction(_bld, new PointProjectorBehavior());
            var plane = new PlaneToy { BoundedPlaneGeom = new BoundedPlane(new Plane(_frame)), Valid = true };
            var planeCubby = _bld.AddToy(_bld.DataNode, "Plane1", plane);
            var points = AddPoints(_bld, "Points", new[] { _frame * new NVector3(1, 2, 3), _frame * new NVector3(-4, 5, -6) });

            // As the point and target steps do: selections copied into the projector's buckets.
            Copy(_bld, points, projector.GetInputBucket().GetPrescribedChildsToy(PrescribedChild.points_to_project));
            Copy(_bld, new[] { planeCubby }, projector.GetInputBucket().GetPrescribedChildsToy(PrescribedChild.targets_to_project_to));
            _bld.ComputeEngine.DemandSweep();

            Assert.Null(projector.InvalidComputationReason);
            var projected = projector.GetActual().GetDirectChildToys().OfType<PointToy>().Select(p => p.Point).ToList();
            Assert.Equal(2, projected.Count);
            Assert.True(projected[0].Distance(_frame * new NVector3(1, 2, 0)) < 1e-9);
            Assert.True(projected[1].Distance(_frame * new NVector3(-4, 5, 0)) < 1e-9);
        }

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
