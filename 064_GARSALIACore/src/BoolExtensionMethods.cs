using System.Diagnostics;

namespace GARSALIA.Core
{
    /// <summary>
    /// Checks on flags.
    /// </summary>
    public static class BoolExtensionMethods
    {
        /// <summary>Debug check that the condition holds.</summary>
        [Conditional("DEBUG")]
        public static void AssertTrue(this bool condition) => Debug.Assert(condition);
    }
}
