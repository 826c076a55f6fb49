namespace GARSALIA.Optimization
{
    /// <summary>
    /// A system of equations in variables x that a solver drives towards zero residuals.
    /// </summary>
    public interface ISolveable
    {
        void GetSystemSize(out int variablesX, out int numberOfEquations);
        void GetPerturbationValues(double[] dx);
        void GetXFromObject(double[] x);
        void SetObjectFromX(double[] x);
        void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default);
    }
}
