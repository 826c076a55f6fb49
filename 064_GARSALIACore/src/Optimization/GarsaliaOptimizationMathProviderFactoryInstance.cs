namespace GARSALIA.Optimization
{
    /// <summary>
    /// The math provider the optimization solvers use; set once at start-up.
    /// </summary>
    public static class GarsaliaOptimizationMathProviderFactoryInstance
    {
        public static IMathProviderFactory Instance { get; set; }
    }
}
