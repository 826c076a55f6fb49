/*
 * Minimizes the sum of squared residuals of an ISolveable by pattern search, improving x in place
 * for the base class Solve. Each round explores every variable by plus and minus its step. On a
 * gain it jumps the same distance again and explores from there; without a gain, all steps halve
 * until the largest is below Tolerance.
 */
namespace GARSALIA.Optimization
{
    /// <summary>
    /// Hooke-Jeeves pattern search on the sum of squared residuals; needs no derivatives.
    /// </summary>
    public class SystemSolverHookeJeeves : SystemSolverBase
    {
        public SystemSolverHookeJeeves(ISolveable system) : base(system) { }

        protected override bool Run(double[] x, int m, CancellationToken cancelToken)
        {
            int n = x.Length;
            var step = new double[n];
            system.GetPerturbationValues(step);
            // A perturbation of 0.01 gives a starting step of 1, and a zero perturbation gives
            // 0.001.
            for (int j = 0; j < n; j++)
                step[j] = step[j] == 0 ? 1e-3 : Math.Abs(step[j]) * 100;
            var r = new double[m];
            double best = Evaluate(x, r, cancelToken);
            for (Iterations = 1; Iterations <= MaxIterations; Iterations++)
            {
                var xe = (double[])x.Clone();
                double e = Explore(xe, step, best, r, cancelToken);
                if (e < best)
                {
                    // Pattern move along the improving direction, kept when it helps.
                    var xp = xe.Select((v, j) => 2 * v - x[j]).ToArray();
                    Array.Copy(xe, x, n);
                    best = e;
                    double p = Explore(xp, step, Evaluate(xp, r, cancelToken), r, cancelToken);
                    if (p < best)
                    {
                        Array.Copy(xp, x, n);
                        best = p;
                    }
                }
                else
                {
                    for (int j = 0; j < n; j++)
                        step[j] /= 2;
                    if (step.Max() < Tolerance)
                        return true;
                }
            }
            return false;
        }

        private double Explore(double[] x, double[] step, double f, double[] r, CancellationToken cancelToken)
        {
            for (int j = 0; j < x.Length; j++)
            {
                // The first direction that lowers f is kept and the other is skipped; a try that
                // does not lower f is undone.
                foreach (double s in new[] { step[j], -step[j] })
                {
                    x[j] += s;
                    double g = Evaluate(x, r, cancelToken);
                    if (g < f) { f = g; break; }
                    x[j] -= s;
                }
            }
            return f;
        }
    }
}
