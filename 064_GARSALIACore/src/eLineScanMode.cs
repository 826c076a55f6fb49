namespace GARSALIA.Core
{
    /// <summary>
    /// How a line scan spaces its points.
    /// </summary>
    public enum eLineScanMode
    {
        PtToPt,
        Power,
        crossLine,
        linear
    }
}
