namespace GARSALIA.Core
{
    /// <summary>
    /// How an area is scanned.
    /// </summary>
    public enum ScanType
    {
        Area,
        Line,
        SpiralFill
    }
}
