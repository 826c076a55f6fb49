using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Tests.Fitting;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// Jobs checked again on the merged tree: a frame-to-frame alignment, the building's context and measurement
    /// order where the facade looks them up, an instrument deleted with its measurements, and a best fit made in a
    /// reference frame.
    /// </summary>
    public class JobVerificationTests
    {
        public JobVerificationTests() => FitTestData.InstallBootstrapperProviders();

        [Fact]
        public void FrameAlignmentMovesTheInstrumentOntoTheNominalFrame()
        {
            var bld = new MetrologyBuilding();
            var nominal = FitTestData.TiltedFrame();
            var inst = (Instrument)bld.AddInstrument(bld.DataNode, "Tracker", new Instrument()).GetToy();
            var group = bld.AddPointGroup("Measured");
            var targets = new[] { new NVector3(), new NVector3(0, 0, 10), new NVector3(10, 0, 0) }
                .Select((p, i) => bld.AddMeasurement(group, $"T{i}", new ObservationXyz { Measurement = p }, inst)).ToList();

            // As AddFrameAlignUserAction does: AddAlignmentCommand adds the alignment with a frame wizard in its
            // actual bucket, the axis steps copy the picks into the wizard's buckets, the alignment is made active;
            // the Align To step puts the nominal frame into the nominal bucket.
            var align = (Alignment)bld.AddAlignment(new AlignmentFrameToFrame().DescriptiveName + "1", inst, new AlignmentFrameToFrame()).GetToy();
            var wizard = (Construction)bld.AddConstruction(align.GetActualInputBucket(), Strings.Frame, new FrameWizardBehavior()).GetToy();
            var inputs = wizard.GetInputBucket();
            Copy(bld, targets[1], inputs.GetPrescribedChildsToy(PrescribedChild.frameOrientationSourceBucket));
            Copy(bld, targets[2], inputs.GetPrescribedChildsToy(PrescribedChild.frameRotationSourceBucket));
            Copy(bld, targets[0], inputs.GetPrescribedChildsToy(PrescribedChild.frameOriginSourceBucket));
            bld.SetAlignmentActive(align);
            Copy(bld, bld.AddFrame("Nominal", nominal), align.GetNominalInputBucket(true));
            bld.ComputeEngine.DemandSweep();

            Assert.Null(align.InvalidComputationReason);
            Assert.Equal(AlignmentState.Valid, align.State);
            Assert.True(new NTransform(inst.InstTrans).IsEqualWithinTolerance(nominal));
            Assert.True(((FrameToy)wizard.GetActual()).Transform.IsEqualWithinTolerance(nominal));
        }

        [Fact]
        public void ContextAndMeasurementOrderAreWhereTheFacadeLooksThemUp()
        {
            // Facade.ContextCubbyViewModel, DataNode and ActivePlayList read the root's Context, then the
            // context's DataNode and ActivePlayList slots.
            var bld = new MetrologyBuilding();
            var context = bld.Root.GetToy().GetPrescribedChild(PrescribedChild.Context);

            Assert.Same(bld.Context, context.GetToy());
            Assert.Same(bld.DataNode, bld.Context.GetPrescribedChildsToy(PrescribedChild.DataNode));
            Assert.Same(bld.ActivePlayList, bld.Context.GetPrescribedChildsToy(PrescribedChild.ActivePlayList));
        }

        [Fact]
        public void DeletingAnInstrumentLeavesItsMeasuredTargetsAsPoints()
        {
            var bld = new MetrologyBuilding();
            var inst = (Instrument)bld.AddInstrument(bld.DataNode, "Tracker", new Instrument()).GetToy();
            var group = bld.AddPointGroup("Measured");
            var target = (TargetToy)bld.AddMeasurement(group, "T1", new ObservationXyz { Measurement = new NVector3(1, 2, 3) }, inst).GetToy();
            bld.ComputeEngine.DemandSweep();
            var measured = target.Point;

            // As DeleteCommand does with the default mode, keeping measured data (MeasurementDeletionMode.Nothing).
            var settings = new DeletionTrackerMetrologyBuildingSettings
            {
                deleteAllHoldersIfFirstCubbyRemoved = true,
                deleteAllHoldersOfIComputableOutput = true,
                measDeletionMode = DeletionTrackerMetrologyBuildingSettings.MeasurementDeletionMode.Nothing,
            };
            bld.PerformDeletion(bld.PrepareToDelete(settings, new List<Thing> { inst.GetFirstHolderOfMe() }));
            bld.ComputeEngine.DemandSweep();

            var point = Assert.IsType<PointToy>(Assert.Single(group.GetToy().GetDirectChildToys()));
            Assert.Equal("T1", point.Name);
            Assert.True(point.Point.Distance(measured) < 1e-9);
        }

        [Fact]
        public void BestFitInAReferenceFrameMovesTheWorldActualsOntoTheNominals()
        {
            // AlignmentBestFit with a frame of reference: the points are mapped out of the frame, the motion is
            // fitted there, and GetMotionInAltFrameST(!frame) gives the motion the instruments take in world.
            // The frame stands at (10, 0, 0) turned 90 degrees about Z; the motion fitted in it turns 90 degrees
            // about its Z and lifts 2: in world a quarter turn about the vertical through (10, 0, 0), lifted 2.
            var frame = new NTransform(0, 0, 90);
            frame.SetTranslation(10, 0, 0);
            var inFrame = new NTransform(0, 0, 90);
            inFrame.SetTranslation(0, 0, 2);
            var fitted = new NScalingTransform(inFrame);
            var actuals = new List<NVector3> { new(0, 0, 0), new(50, 0, 0), new(0, 40, 0), new(0, 0, 30) };
            var nominals = new List<NVector3> { new(10, -10, 2), new(10, 40, 2), new(-30, -10, 2), new(10, -10, 32) };

            var motion = fitted.GetMotionInAltFrameST(!frame);

            Assert.All(actuals.Zip(nominals), pair => Assert.True((motion * pair.First).Distance(pair.Second) < 1e-9));
        }

        static void Copy(MetrologyBuilding bld, Cubby cubby, Thing bucket) =>
            new CopyCubbiesTracker(bld, new List<Cubby> { cubby }, bucket).CopyCubbies();
    }
}
