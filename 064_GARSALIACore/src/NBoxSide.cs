namespace GARSALIA.Core
{
    /// <summary>
    /// A side of an axis-aligned box: the axis a direction runs closest to, and which way along it.
    /// </summary>
    public enum NBoxSide
    {
        X,
        XNegative,
        Y,
        YNegative,
        Z,
        ZNegative
    }
}
