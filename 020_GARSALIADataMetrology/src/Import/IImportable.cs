/*
 * Enums describing a text import: which field each column holds, how decimals and thousands are
 * written, which delimiter separates columns, and what kind of object is imported. Their members
 * are read by position, so each starts at 0.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Import;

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
    AzAngle,
    DecAngle,
    NorthDirection
}

/// <summary>
/// The same name has different numbers here and in ThousandsSeparator: Point is 0 here but 4 there,
/// and Space is 3 here but 2 there, so map between them by name, not by cast.
/// </summary>
public enum DecimalMark
{
    Point,
    Comma,
    Single_Quote,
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
    // Read by the import dialog; no importer reads them, so the dialog does not offer them.
    CsvOrTxt,
    Geoblock
}

public enum ThousandsSeparator
{
    None,
    Comma,
    Space,
    Single_Quote,
    Point
}
