using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Tests.Fitting;

namespace GARSALIA.Tests.Data
{
    /// <summary>
    /// Alignments as the commands add and compute them: the RPS and quick alignments on the test data
    /// builder's cases, the drift-check realignment's inputs.
    /// </summary>
    public class AlignmentTests
    {
        public AlignmentTests() => FitTestData.InstallBootstrapperProviders();

        [Fact]
        public void DriftCheckRealignmentInputsReachTheBestFitBuckets()
        {
            var bld = new MetrologyBuilding();
            var inst = FitTestData.AddInstrument(bld);
            var align = (Alignment)bld.AddAlignment("Realign", inst, new AlignmentBestFit()).GetToy();

            // DriftCheckJumpAndAlignCommand.ConfigureAlignment and AddDriftCheckReferenceInputsStep fill these.
            var measured = align.GetPrescribedChildsToyOrAdd(PrescribedChild.AssociationToInstrumentsCurrentCoordinateSystem);
            bld.AddMeasurement(measured, "T1", new ObservationXyz { Measurement = new NVector3(1, 2, 3) }, inst);
            var reference = align.GetPrescribedChildsToyOrAdd(PrescribedChild.AssociationToReferenceCoordinateSystem);

            Assert.Single(align.GetActualInputBucket().GetChildToysOfTypeAndDrillContainers<TargetToy>());
            Assert.Same(align.GetNominalInputBucket(), reference);
        }

        public static TheoryData<Func<MetrologyBuilding, Cubby>, string, AlignmentFeaturePoints.ConstraintSituation> RpsCases => new()
        {
            // Measured: every feature gets its weight from its degrees of freedom, the fit reaches the solver.
            { bld => MetrologyBuildingTestDataBuilder.BuildRPSAlignmentTest(bld, includeWeightToys: false), Strings.Failed_to_compute_alignment, AlignmentFeaturePoints.ConstraintSituation.SolverFailed },
            // Nominals only: nothing is measured yet, so nothing constrains the fit.
            { MetrologyBuildingTestDataBuilder.BuildRpsAlignmentUnderconstrained, Strings.Insufficient_Data, AlignmentFeaturePoints.ConstraintSituation.Unconstrained },
        };

        [Theory]
        [MemberData(nameof(RpsCases))]
        public void RpsAlignmentOnTheBuildersCaseRunsToTheSolverOrItsConstraintSituation(
            Func<MetrologyBuilding, Cubby> build, string reason, AlignmentFeaturePoints.ConstraintSituation situation)
        {
            var bld = new MetrologyBuilding();
            var align = (Alignment)build(bld).GetToy();
            bld.ComputeEngine.DemandSweep();

            var rps = (AlignmentFeaturePoints)align.Behavior;
            Assert.Equal(reason, align.InvalidComputationReason);
            Assert.Equal(situation, rps.LastConstraintSituation);
            // Each feature got a weight toy; the surface point Z1 (nominal normal +Z) holds along Z only.
            var features = align.GetActualInputBucket().Children;
            Assert.All(features, c => Assert.NotNull(c.GetSpecificSingleChild<WeightToyVector>()));
            var z1Weight = features.First().GetSpecificSingleChild<WeightToyVector>().GetWeightValueOrDefault(align);
            Assert.Equal(new NVector3(0, 0, 1), z1Weight.ComponentWeights);
        }

        [Fact]
        public void NameMatchPairsEachNominalWithItsFirstActualOnly()
        {
            // P1 measured twice: the nominal P1 takes the first P1 only.
            var nominals = new[] { "P1", "P2", "P3" }.Select(n => new PointToy { Name = n }).ToList();
            var actuals = new[] { "P1", "P2", "P3", "P1" }.Select(n => new PointToy { Name = n }).ToList();

            var matches = BestFitPointsHelper.NameMatchPointSets(nominals, actuals, out _, false);

            Assert.Equal(new[] { (0, 0), (1, 1), (2, 2) }, matches.Select(m => (m.Item1, m.Item2)));
        }
    }
}
