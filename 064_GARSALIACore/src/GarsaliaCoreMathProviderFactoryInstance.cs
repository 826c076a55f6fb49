using GARSALIA.Optimization;

namespace GARSALIA.Core
{
    /// <summary>
    /// The math provider of the core; set once at start-up.
    /// </summary>
    public static class GarsaliaCoreMathProviderFactoryInstance
    {
        public static IMathProviderFactory Instance { get; set; }
    }
}
