/*
 * Exercises a best fit of jittered actual points onto nominal points, plus point-set matching and
 * parsing of uncertainty profile strings. MakeFit places eight nominal points on the corners of a
 * 100 x 80 x 60 box and moves each by a known rotation and shift. The Guess tests then check that
 * fit.trans maps every actual point where actualToNominal does, to within 0.02.
 */
using GARSALIA.Core;
using GARSALIA.Fitting;
using System.Globalization;

namespace GARSALIA.Tests.Fitting
{
    /// <summary>
    /// Best-fit of actual points onto nominal points that differ by a known rotation and shift.
    /// </summary>
    public class BestFitTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the providers are installed before every
        /// test runs.
        /// </summary>
        public BestFitTests() => FitTestData.InstallBootstrapperProviders();

        private static BestFitPointsToPoints MakeFit(out NTransform actualToNominal)
        {
            var nominalToActual = NTransform.FromAxisAngle(new NVector3(1, 1, 2).Normalize(), 25);
            nominalToActual.SetTranslation(new NVector3(5, -3, 12));
            // This is the transform the tests expect the fit to reproduce.
            actualToNominal = !nominalToActual;
            // The fixed seed keeps the jitter, and so the 0.02 tolerance, the same on every run.
            var rnd = new Random(4);
            var fit = new BestFitPointsToPoints();
            for (int i = 0; i < 8; i++)
            {
                // The bits of i pick the corner: i = 5 gives (100, 0, 60).
                var nominal = new NVector3(i % 2 * 100, i / 2 % 2 * 80, i / 4 * 60);
                fit.points.Add(new BestFitPoint($"P{i}", nominal, FitTestData.Jitter(nominalToActual * nominal, rnd)));
            }
            return fit;
        }

        [Fact]
        public void GuessRecoversRotationAndShift()
        {
            var fit = MakeFit(out NTransform actualToNominal);

            Assert.True(fit.Guess());
            foreach (var p in fit.points)
                Assert.True((fit.trans * p.actual).Distance(actualToNominal * p.actual) < 0.02);
        }

        [Fact]
        public void TooFewPointsFail()
        {
            var fit = MakeFit(out _);
            // RemoveRange(2, 6) leaves only P0 and P1.
            fit.points.RemoveRange(2, fit.points.Count - 2);

            // A rigid transform needs three points; RunFit refuses before any solving.
            Assert.False(fit.RunFit());
            // A refused fit leaves no statistics behind.
            Assert.Null(fit.GetStatistics());
        }

        [Fact]
        public void GuessFillsTheFrameWithThePartlyWeightedPoint()
        {
            var fit = MakeFit(out NTransform actualToNominal);
            // P2 counts only in x and y. P3 to P7 get zero weight, so they cannot steer the guess.
            fit.points[2].weight = new NVector3(1, 1, 0);
            for (int i = 3; i < fit.points.Count; i++)
                fit.points[i].weight = new NVector3(0, 0, 0);

            // Two points weighted on all axes give two frame points; the third is the one weighted on two.
            Assert.True(fit.Guess());
            foreach (var p in fit.points)
                Assert.True((fit.trans * p.actual).Distance(actualToNominal * p.actual) < 0.02);
        }

        [Fact]
        public void InterPointDistancesMatchEveryPoint()
        {
            var a = new List<NVector3> { new(0, 0, 0), new(100, 0, 0), new(10, 70, 0), new(30, 20, 50), new(-40, 90, 25) };
            var move = NTransform.FromAxisAngle(new NVector3(1, 1, 2).Normalize(), 25);
            // Reversing the list puts a[i] at b[4 - i], so a[0] should pair with b[4].
            var b = a.Select(p => move * p).Reverse().ToList();

            var pairs = new AutoCorrespondPointSets(a, b).MatchByInterPointDistance();
            Assert.Equal(5, pairs.Count);
            Assert.All(pairs, p => Assert.Equal(4 - p.Item1, p.Item2));
        }

        [Fact]
        public void VolumetricUncertaintyProfileStringIsInMillimeters()
        {
            var profile = (NetworkAlignmentUncertaintyProfileVolumetric)NetworkAlignmentUncertaintyProfile.ParseFromString("Volumetric,0,0.038");
            // The parsed value must equal the default profile's value to within 1e-12.
            Assert.Equal(new NetworkAlignmentUncertaintyProfileVolumetric().VolumetricUncertainty, profile.VolumetricUncertainty, 1e-12);
        }

        [Fact]
        public void SphericalUncertaintyProfileStringReadsTheSameUnderAGermanCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so reading "6.0" by the current culture
            // would give a different number.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var profile = (NetworkAlignmentUncertaintyProfileSpherical)NetworkAlignmentUncertaintyProfile.ParseFromString("Spherical,0,10,0,15,6.0");
                Assert.Equal(6.0, profile.XYUncertaintyPpmBasedOnZDist);
            }
            finally
            {
                // Restoring the culture keeps it from leaking into later tests.
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
