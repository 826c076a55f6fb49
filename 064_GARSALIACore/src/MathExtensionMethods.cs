namespace GARSALIA.Core
{
    /// <summary>
    /// Extension forms of <see cref="DoubleExtensionMethods"/> helpers that callers also use unqualified through
    /// `using static` (which does not bring extension methods in as plain names).
    /// </summary>
    public static class MathExtensionMethods
    {
        public static double SafeSqrt(this double value) => DoubleExtensionMethods.SafeSqrt(value);
    }
}
