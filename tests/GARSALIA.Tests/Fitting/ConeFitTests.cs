using GARSALIA.Core;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;

namespace GARSALIA.Tests.Fitting
{
    /// <summary>
    /// A cone fitted through the PrizMetrik provider as ConeBehavior runs it: no nominal cone on the default
    /// settings, so the provider seeds the fit from the points.
    /// </summary>
    public class ConeFitTests
    {
        public ConeFitTests() => FitTestData.InstallBootstrapperProviders();

        [Fact]
        public void ConeFitFromPointsAloneFindsAxisVertexAndAngle()
        {
            NTransform frame = FitTestData.TiltedFrame();
            double halfAngle = 20 * Math.PI / 180;
            var rnd = new Random(4);
            var points = Enumerable.Range(0, 60).Select(i =>
            {
                double a = i * 2 * Math.PI / 12, z = 5 + i / 12 * 2.5, r = z * Math.Tan(halfAngle);
                return new FitPoint(FitTestData.Jitter(frame * new NVector3(r * Math.Cos(a), r * Math.Sin(a), z), rnd));
            }).ToList();
            var fit = new ConeFit { points = points };

            Assert.Null(fit.NominalCone);
            Assert.True(fit.GuessAndRunFit());
            var cone = (Cone)fit.GetGeometryFromParams();
            Assert.Equal(40, cone.IncludedAngle, 0.05);
            Assert.Equal(1, cone.GetAxis().Dot(frame.GetZAxis()), 1e-4);
            Assert.True(cone.GetOrigin().Distance(frame.GetTranslation()) < 0.01);
            Assert.True(fit.GetFitResults().Rms < FitTestData.Noise);
        }
    }
}
