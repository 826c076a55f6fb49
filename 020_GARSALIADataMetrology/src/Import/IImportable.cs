using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Import;

/// <summary>
/// Columns that an import file can map to; Ignored skips a column.
/// </summary>
public enum ImportField
{
    Name,
    X,
    Y,
    Z,
    EndX,
    EndY,
    EndZ,
    I,
    J,
    K,
    Folder,
    RotationX,
    RotationY,
    RotationZ,
    Radius,
    Diameter,
    MajorRadius,
    MinorRadius,
    MajorDiameter,
    MinorDiameter,
    Length,
    FocalLength,
    Width,
    ApexAngle,
    SlotType,
    Timestamp,
    Ignored,
    Error,
    Quality,
    Intensity,
    IsBoundaryPoint,
    PosX = X,
    PosY = Y,
    PosZ = Z,
    NormalI = I,
    NormalJ = J,
    NormalK = K,
    AzAngle = 31,
    BoundaryPoint = 32,
    Comment = 33,
    DecAngle = 34,
    DesignAngle = 35,
    DesignDiameter = 36,
    DesignFocalLength = 37,
    DesignHeight = 38,
    DesignLength = 39,
    DesignMajorDiameter = 40,
    DesignMajorRadius = 41,
    DesignMinorDiameter = 42,
    DesignMinorRadius = 43,
    DesignRadius = 44,
    DesignWidth = 45,
    FeatureName = 46,
    FormOfSurfaceTolType = 47,
    Group = 48,
    GroupName = 49,
    LowerBonusDiameterOnFoS = 50,
    MeasuredI = 51,
    MeasuredJ = 52,
    MeasuredK = 53,
    MeasuredX = 54,
    MeasuredY = 55,
    MeasuredZ = 56,
    MinusTolSize = 57,
    NominalI = 58,
    NominalJ = 59,
    NominalK = 60,
    NominalX = 61,
    NominalY = 62,
    NominalZ = 63,
    None = 64,
    NorthDirection = 65,
    PlusTolSize = 66,
    PointName = 67,
    UpperBonusDiameterOnFoS = 68,
    Blank = Ignored
}

/// <summary>
/// The character used as the decimal mark when parsing imported numbers.
/// </summary>
public enum DecimalMark
{
    Point,
    Comma,
    Single_Quote,
    Apostrophe,
    Period,
    Space
}

public enum DelimeterType
{
    Comma,
    Space,
    Tab,
    Other
}

public enum ImportType
{
    Circles,
    CloudPoints,
    Cones,
    Cylinders,
    Ellipses,
    Lines,
    Paraboloids,
    Planes,
    Points,
    PointFeatures,
    Slots,
    Spheres,
    Torii,
    Frames,
    /// <summary>Plain value lines read as a cloud.</summary>
    ValueList = CloudPoints,
    // The UI's names for the types above.
    Circle = Circles,
    Cloud = CloudPoints,
    CloudOfPoints = CloudPoints,
    Cone = Cones,
    CsvOrTxt = 18,
    Cylinder = Cylinders,
    Ellipse = Ellipses,
    FrameFeature = Frames,
    Geoblock = 22,
    Line = Lines,
    Measurements = 24,
    Paraboloid = Paraboloids,
    Plane = Planes,
    Point = Points,
    Point_Feature = PointFeatures,
    Slot = Slots,
    SlotsOrPins = Slots,
    Sphere = Spheres,
    Torus = Torii,
    /// <summary>The plain point file.</summary>
    PointsCSV = Points,
    PointsDollarSeparated = 33,
    CuttingPlanePoints = 34,
    SRDPointOptions = 35,
    GeomagicControlPoints = 36,
    GeomagicControlMeshV1 = 37,
    DmisProbePath = 38,
    RevolveVectorLines = 39,
    CuttingPlaneVectorLines = 40,
    DCCForgeMeasure = 41,
    Excel = 42,
    CreaformGeomagicCus = 43,
    WaveFrontObj = 44,
    WaveFrontObjNGON = 45
}

/// <summary>
/// Should differ from the decimal mark, otherwise numbers cannot be parsed unambiguously.
/// </summary>
public enum ThousandsSeparator
{
    None,
    Comma,
    Space,
    Single_Quote,
    Point,
    Apostrophe,
    NoThousandsSeparator,
    Period
}
