namespace GARSALIA.Core
{
    /// <summary>
    /// An area to scan, bounded by perimeters.
    /// </summary>
    public interface IScanAreaParameter : IScanInstruction
    {
        IRangedDoubleWithUnits growShrinkWidth { get; set; }
        List<IPerimeterParameter> perims { get; set; }
    }
}
