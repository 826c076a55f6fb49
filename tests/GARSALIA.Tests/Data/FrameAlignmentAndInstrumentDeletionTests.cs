/*
 * Drives a MetrologyBuilding the way the commands do, then sweeps the compute engine and checks
 * the result. One test picks three measured targets as a frame and aligns that frame onto a tilted
 * nominal frame. The others delete an instrument under two measurement deletion modes. Delete
 * prepares a deletion from the instrument's first holder with the given settings, performs it, and
 * then sweeps. Copy copies one cubby into a bucket through CopyCubbiesTracker. The constructor
 * installs the bootstrapper providers before each test.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Tests.Fitting;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// A frame-to-frame alignment and an instrument deleted with its measurements, as the commands drive them.
    /// </summary>
    public class FrameAlignmentAndInstrumentDeletionTests
    {
        public FrameAlignmentAndInstrumentDeletionTests() => FitTestData.InstallBootstrapperProviders();

        [Fact]
        public void FrameAlignmentMovesTheInstrumentOntoTheNominalFrame()
        {
            var bld = new MetrologyBuilding();
            var nominal = FitTestData.TiltedFrame();
            var inst = (Instrument)bld.AddInstrument(bld.DataNode, "Tracker", new Instrument()).GetToy();
            var group = bld.AddPointGroup("Measured");
            // The targets sit at the origin, 10 along Z and 10 along X, in the instrument's own
            // coordinates.
            var targets = new[] { new NVector3(), new NVector3(0, 0, 10), new NVector3(10, 0, 0) }
                .Select((p, i) => bld.AddMeasurement(group, $"T{i}", new ObservationXyz { Measurement = p }, inst)).ToList();

            // As AddFrameAlignUserAction does: AddAlignmentCommand adds the alignment with a frame wizard in its
            // actual bucket, the axis steps copy the picks into the wizard's buckets, the alignment is made active;
            // the Align To step puts the nominal frame into the nominal bucket.
            var align = (Alignment)bld.AddAlignment(new AlignmentFrameToFrame().DescriptiveName + "1", inst, new AlignmentFrameToFrame()).GetToy();
            // The wizard is added inside the alignment's actual input bucket, so the frame it
            // builds is what the alignment fits.
            var wizard = (Construction)bld.AddConstruction(align.GetActualInputBucket(), Strings.Frame, new FrameWizardBehavior()).GetToy();
            var inputs = wizard.GetInputBucket();
            // T1 (on Z) is the orientation source, T2 (on X) the rotation source and T0 the
            // origin. The measured frame therefore sits on the instrument's own axes, and the
            // instrument transform is expected to equal the nominal frame itself.
            Copy(bld, targets[1], inputs.GetPrescribedChildsToy(PrescribedChild.frameOrientationSourceBucket));
            Copy(bld, targets[2], inputs.GetPrescribedChildsToy(PrescribedChild.frameRotationSourceBucket));
            Copy(bld, targets[0], inputs.GetPrescribedChildsToy(PrescribedChild.frameOriginSourceBucket));
            bld.SetAlignmentActive(align);
            // The nominal frame is added to the building first, then copied into the nominal
            // bucket; the true argument is passed to GetNominalInputBucket.
            Copy(bld, bld.AddFrame("Nominal", nominal), align.GetNominalInputBucket(true));
            // Nothing is computed until the sweep, so the assertions below read the solved state.
            bld.ComputeEngine.DemandSweep();

            Assert.Null(align.InvalidComputationReason);
            Assert.Equal(AlignmentState.Valid, align.State);
            // The instrument transform is compared with the nominal frame within tolerance, not
            // exactly.
            Assert.True(new NTransform(inst.InstTrans).IsEqualWithinTolerance(nominal));
            // The wizard's computed frame also lands on the nominal frame, because the alignment
            // moved the instrument that measured its targets.
            Assert.True(((FrameToy)wizard.GetActual()).Transform.IsEqualWithinTolerance(nominal));
        }

        [Fact]
        public void DeletingAnInstrumentLeavesItsMeasuredTargetsAsPoints()
        {
            var bld = new MetrologyBuilding();
            var inst = (Instrument)bld.AddInstrument(bld.DataNode, "Tracker", new Instrument()).GetToy();
            var group = bld.AddPointGroup("Measured");
            var target = (TargetToy)bld.AddMeasurement(group, "T1", new ObservationXyz { Measurement = new NVector3(1, 2, 3) }, inst).GetToy();
            // The sweep runs before Point is read, so measured holds the computed position that
            // the surviving point must keep.
            bld.ComputeEngine.DemandSweep();
            var measured = target.Point;

            // As DeleteCommand does with the default mode, keeping measured data (MeasurementDeletionMode.Nothing).
            Delete(bld, inst, DeletionTrackerMetrologyBuildingSettings.MeasurementDeletionMode.Nothing);

            // The group must hold exactly one child, of type PointToy, in place of the target.
            var point = Assert.IsType<PointToy>(Assert.Single(group.GetToy().GetDirectChildToys()));
            Assert.Equal("T1", point.Name);
            // The point keeps the measured position to within 1e-9.
            Assert.True(point.Point.Distance(measured) < 1e-9);
        }

        [Fact]
        public void DeletingAnInstrumentWithItsMeasurementsDeletesItsMeasuredCloud()
        {
            var bld = new MetrologyBuilding();
            var inst = (Instrument)bld.AddInstrument(bld.DataNode, "Scanner", new Instrument()).GetToy();
            var cloud = (Cloud)bld.AddCloud(bld.DataNode.GetToy(), "Scan", CloudType.Imported).GetToy();
            // Setting the contributor links this instrument to the cloud; that link is what lets
            // deleting the instrument reach the cloud.
            cloud.SetContributor(inst);

            // The cloud's instrument sits in its Contributors bucket; the clean-up removes the measured cloud.
            Delete(bld, inst, DeletionTrackerMetrologyBuildingSettings.MeasurementDeletionMode.RemoveTarget);

            // No holders are left, so nothing in the building holds the cloud any more.
            Assert.Empty(cloud.GetWhoHoldsMe());
        }

        static void Delete(MetrologyBuilding bld, Instrument inst, DeletionTrackerMetrologyBuildingSettings.MeasurementDeletionMode mode)
        {
            var settings = new DeletionTrackerMetrologyBuildingSettings
            {
                deleteAllHoldersIfFirstCubbyRemoved = true,
                deleteAllHoldersOfIComputableOutput = true,
                measDeletionMode = mode,
            };
            // The deletion is prepared from the cubby that holds the instrument, not from the
            // instrument itself, and only then performed.
            bld.PerformDeletion(bld.PrepareToDelete(settings, new List<Thing> { inst.GetFirstHolderOfMe() }));
            // The sweep after deletion brings the computed data up to date before the test makes
            // its assertions.
            bld.ComputeEngine.DemandSweep();
        }

        static void Copy(MetrologyBuilding bld, Cubby cubby, Thing bucket) =>
            new CopyCubbiesTracker(bld, new List<Cubby> { cubby }, bucket).CopyCubbies();
    }
}
