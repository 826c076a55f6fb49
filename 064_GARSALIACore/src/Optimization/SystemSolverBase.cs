using GARSALIA.Logging;

namespace GARSALIA.Optimization
{
    /// <summary>
    /// Common settings and bookkeeping of the solvers that drive an <see cref="ISolveable"/>.
    /// </summary>
    public abstract class SystemSolverBase
    {
        protected static readonly ILogIt logger = LogItFactory.Instance.GetLogger("SystemSolver");
        protected readonly ISolveable system;

        protected SystemSolverBase(ISolveable system)
        {
            this.system = system;
        }

        public double Tolerance { get; set; } = 1e-7;
        public int MaxIterations { get; set; } = 5000;
        public bool EnableDebugTraces { get; set; }
        public int Iterations { get; protected set; }
        /// <summary>The exception that stopped the last Solve, if any.</summary>
        public Exception CaughtException { get; protected set; }

        /// <summary>
        /// Runs the solver; false when it fails or throws (the exception is kept in CaughtException).
        /// </summary>
        public bool Solve(CancellationToken cancelToken = default)
        {
            CaughtException = null;
            Iterations = 0;
            try
            {
                system.GetSystemSize(out int n, out int m);
                if (n < 1 || m < 1)
                    return false;
                var x = new double[n];
                system.GetXFromObject(x);
                bool ok = Run(x, m, cancelToken);
                system.SetObjectFromX(x);
                system.EvaluateSystem(new double[m], true, cancelToken);
                return ok;
            }
            catch (Exception e)
            {
                CaughtException = e;
                logger.Warn($"{GetType().Name} failed: {e.Message}");
                return false;
            }
        }

        /// <summary>Improves x in place; m is the number of equations.</summary>
        protected abstract bool Run(double[] x, int m, CancellationToken cancelToken);

        protected double Evaluate(double[] x, double[] r, CancellationToken cancelToken)
        {
            cancelToken.ThrowIfCancellationRequested();
            system.SetObjectFromX(x);
            system.EvaluateSystem(r, false, cancelToken);
            return r.Sum(v => v * v);
        }
    }
}
