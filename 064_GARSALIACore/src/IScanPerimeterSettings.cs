namespace GARSALIA.Core
{
    /// <summary>
    /// Spacing, filter and kind of a perimeter scan.
    /// </summary>
    public interface IScanPerimeterSettings : IBlurSerializable
    {
        double GrowShrinkWidth { get; set; }
        double PointToPointSpacing { get; set; }
        SignalFilter SignalFilter { get; set; }
        ScanType ScanType { get; set; }
        UnitOfLength.UnitType LengthUnitType { get; }
        IScanPerimeterSettings ConvertToUnits(UnitOfLength.UnitType toUnits);
    }
}
