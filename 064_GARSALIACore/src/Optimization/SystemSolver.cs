namespace GARSALIA.Optimization
{
    /// <summary>
    /// Damped Gauss-Newton least squares: the Jacobian comes from the system's perturbations and
    /// each step from the pseudo-inverse of the installed math provider's SVD.
    /// </summary>
    public class SystemSolver : SystemSolverBase
    {
        public SystemSolver(ISolveable system) : base(system) { }

        /// <summary>Singular values below this share of the largest are dropped.</summary>
        public double SingularValueRatioTolerance { get; set; } = 1e-6;
        /// <summary>The solve stops when every step is below this share of its perturbation.</summary>
        public double VariableStagnationMultiplier { get; set; } = 1e-3;
        /// <summary>Smallest over largest singular value of the last Jacobian (0 = redundant).</summary>
        public double RobustnessFactor { get; private set; }

        protected override bool Run(double[] x, int m, CancellationToken cancelToken)
        {
            int n = x.Length;
            var dx = new double[n];
            system.GetPerturbationValues(dx);
            var svd = GarsaliaOptimizationMathProviderFactoryInstance.Instance.GetSingularValueDecompositionInstance();
            var r = new double[m];
            var rp = new double[m];
            double sse = Evaluate(x, r, cancelToken);
            for (Iterations = 1; Iterations <= MaxIterations; Iterations++)
            {
                var jac = new double[m, n];
                for (int j = 0; j < n; j++)
                {
                    double h = dx[j] == 0 ? 1e-6 : dx[j];
                    var xp = (double[])x.Clone();
                    xp[j] += h;
                    Evaluate(xp, rp, cancelToken);
                    for (int i = 0; i < m; i++)
                        jac[i, j] = (rp[i] - r[i]) / h;
                }
                svd.SetAMatrixAndDecompose(jac);
                double[] sv = svd.GetSingularValues();
                double svMax = sv.Length > 0 ? sv.Max() : 0;
                if (svMax <= 0)
                    return false;
                RobustnessFactor = sv.Length < n ? 0 : sv.Min() / svMax;
                double[] step = svd.BackSubstitute(svMax * SingularValueRatioTolerance, r.Select(v => -v).ToArray());

                // Halve the step until the residuals shrink.
                double newSse = double.MaxValue;
                var xn = new double[n];
                for (int k = 0; k < 30 && newSse > sse; k++, step = step.Select(s => s / 2).ToArray())
                {
                    for (int j = 0; j < n; j++)
                        xn[j] = x[j] + step[j];
                    newSse = Evaluate(xn, rp, cancelToken);
                }
                if (EnableDebugTraces)
                    logger.Debug($"SystemSolver iteration {Iterations}: sse {sse} -> {newSse}");
                if (newSse > sse)
                {
                    Evaluate(x, r, cancelToken);
                    return true;
                }
                bool stagnant = step.Select((s, j) => Math.Abs(s) <= VariableStagnationMultiplier * Math.Abs(dx[j])).All(b => b);
                Array.Copy(xn, x, n);
                Array.Copy(rp, r, m);
                bool converged = sse - newSse <= Tolerance * Math.Max(sse, Tolerance);
                sse = newSse;
                if (converged || stagnant || sse == 0)
                    return true;
            }
            return false;
        }
    }
}
