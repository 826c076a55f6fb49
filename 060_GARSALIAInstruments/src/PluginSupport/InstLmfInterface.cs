/*
 * Declares InstType, which lists instrument kinds, in the PluginSupport namespace, while
 * MeasuredFileType below sits outside any namespace.
 */
namespace GARSALIA.Instruments.PluginSupport
{
    public enum InstType
    {
        Unidentified,
        Arm,
        Tracker,
        RoomScanner,
        TotalStation,
        Photogrammetry,
        Imported,
        Classic,
        CMM,
        EdgewiseScanner,
        EOL,
        NoConnect,
        Radial,
        Separator,
        Sim,
        Unknown,
        GET,
        VerticalDamperBumpSimulator18Inch,
        JuniperTSeries
    }
}

public enum MeasuredFileType
{
    Invalid,
    PointData,
    ZgScannerGeometry,
    Mesh,
    /// <summary>
    /// The lower-case names share values with PointData, ZgScannerGeometry and Mesh, so Enum.Parse
    /// of "pointcloud" yields PointData, whose value is 1.
    /// </summary>
    pointcloud = PointData,
    geometry = ZgScannerGeometry,
    mesh = Mesh
}
