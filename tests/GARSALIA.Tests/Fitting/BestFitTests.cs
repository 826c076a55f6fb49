using GARSALIA.Core;
using GARSALIA.Fitting;

namespace GARSALIA.Tests.Fitting
{
    /// <summary>
    /// Best-fit of actual points onto nominal points that differ by a known rotation and shift.
    /// </summary>
    public class BestFitTests
    {
        public BestFitTests() => FitTestData.InstallBootstrapperProviders();

        private static BestFitPointsToPoints MakeFit(out NTransform actualToNominal)
        {
            var nominalToActual = NTransform.FromAxisAngle(new NVector3(1, 1, 2).Normalize(), 25);
            nominalToActual.SetTranslation(new NVector3(5, -3, 12));
            actualToNominal = !nominalToActual;
            var rnd = new Random(4);
            var fit = new BestFitPointsToPoints();
            for (int i = 0; i < 8; i++)
            {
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
            fit.points.RemoveRange(2, fit.points.Count - 2);

            // A rigid transform needs three points; RunFit refuses before any solving.
            Assert.False(fit.RunFit());
            Assert.Null(fit.GetStatistics());
        }
    }
}
