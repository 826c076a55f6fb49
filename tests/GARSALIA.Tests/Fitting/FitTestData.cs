using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Fitting.Geometry.PrizMetrik;
using GARSALIA.Geometry.ExtensionFunctions;
using GARSALIA.Optimization;
using GARSALIA.Optimization.ExtremeOptimizationMathProvider;

namespace GARSALIA.Tests.Fitting
{
    /// <summary>
    /// Points on known shapes with a little noise (mm), the providers set as the Bootstrapper sets them, and toys
    /// added to a building as the commands add them.
    /// </summary>
    internal static class FitTestData
    {
        public const double Noise = 0.002;

        public static void InstallBootstrapperProviders()
        {
            var xom = new MathProviderFactoryExtremeOptimization();
            GarsaliaCoreMathProviderFactoryInstance.Instance = xom;
            GarsaliaOptimizationMathProviderFactoryInstance.Instance = xom;
            GeomFitProviderInstance.geomFitProvider = GeomFitProviderFactoryPrizMetrik.GetInstance();
            GeometryMathProviderInstance.geomMathProvider = GeomMathProviderFactoryPrizMetrik.GetInstance();
        }

        public static NVector3 Jitter(NVector3 p, Random rnd) =>
            p + new NVector3(rnd.NextDouble() - 0.5, rnd.NextDouble() - 0.5, rnd.NextDouble() - 0.5) * (2 * Noise);

        /// <summary>Points on the circle (or, with heights, the cylinder) of radius r around the frame's Z axis.</summary>
        public static List<FitPoint> AroundAxis(NTransform frame, double r, int count, double[] heights, int seed = 1)
        {
            var rnd = new Random(seed);
            return Enumerable.Range(0, count).Select(i =>
            {
                double a = i * 2 * Math.PI / count;
                NVector3 local = new NVector3(r * Math.Cos(a), r * Math.Sin(a), heights[i % heights.Length]);
                return new FitPoint(Jitter(frame * local, rnd));
            }).ToList();
        }

        public static List<FitPoint> OnPlane(NTransform frame, int count, int seed = 2)
        {
            var rnd = new Random(seed);
            return Enumerable.Range(0, count)
                .Select(i => new FitPoint(Jitter(frame * new NVector3(i % 5 * 7.0, i / 5 * 4.0, 0), rnd))).ToList();
        }

        public static List<FitPoint> OnSphere(NVector3 center, double r, int count, int seed = 3)
        {
            var rnd = new Random(seed);
            return Enumerable.Range(0, count).Select(i =>
            {
                double z = 1 - 2.0 * (i + 0.5) / count, a = i * 2.39996;
                double s = Math.Sqrt(1 - z * z);
                return new FitPoint(Jitter(center + new NVector3(s * Math.Cos(a), s * Math.Sin(a), z) * r, rnd));
            }).ToList();
        }

        public static Instrument AddInstrument(MetrologyBuilding bld) =>
            (Instrument)bld.AddInstrument(bld.DataNode, "Tracker", new Instrument()).GetToy();

        public static List<Cubby> AddPoints(MetrologyBuilding bld, string group, IEnumerable<NVector3> points)
        {
            var parent = bld.AddPointGroup(group);
            return points.Select((p, i) => bld.AddPoint(parent, $"P{i}", p)).ToList();
        }

        /// <summary>As CopyCommand does with the selected toys: their holders copied into the bucket.</summary>
        public static void Copy(MetrologyBuilding bld, IEnumerable<Cubby> cubbies, Thing bucket) =>
            new CopyCubbiesTracker(bld, cubbies.ToList(), bucket).CopyCubbies();

        /// <summary>
        /// As CreateConstructionCommand does with selected points: the construction added, the points copied into
        /// its input, a sweep.
        /// </summary>
        public static Construction AddConstruction(MetrologyBuilding bld, ConstructionBehavior behavior, IEnumerable<NVector3> points = null)
        {
            var construction = (Construction)bld.AddConstruction(bld.DataNode, behavior.DescriptiveName + "1", behavior).GetToy();
            if (points != null)
                Copy(bld, AddPoints(bld, behavior.DescriptiveName, points), construction.GetInputBucket());
            bld.ComputeEngine.DemandSweep();
            return construction;
        }

        /// <summary>A tilted frame away from the origin.</summary>
        public static NTransform TiltedFrame() =>
            new NTransform(new NVector3(10, 20, 30), new NVector3(1, 2, 10).Normalize(), new NVector3(1, 0, 0));
    }
}
