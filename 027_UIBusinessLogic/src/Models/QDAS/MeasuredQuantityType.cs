/*
 * Names kinds of measured quantity with explicit numbers in three blocks. Undefined is zero, the
 * value an unset field holds.
 */
namespace UI.BusinessLogic.Models.QDAS;

public enum MeasuredQuantityType
{
    Undefined               = 0,
    //codes from ISO 1101
    Straightness            = 100,
    Flatness                = 101,
    Roundness               = 102,
    Cylindricity            = 103,
    ProfileOfALine          = 104,
    ProfileOfASurface       = 105,
    Angularity              = 106,
    Perpendicularity        = 107,
    Parallelism             = 108,
    TruePositionValue       = 109,
    Concentricity           = 110,
    Symmetry                = 111,
    Runout                  = 112,
    TotalRunout             = 113,

    //coordinates
    Coordiantes             = 117,
    /// <summary>
    /// Numbers 114 to 116 and 118 to 119 have no member, so casting one of them gives an unnamed
    /// value.
    /// </summary>
    XCoordinate             = 120,
    YCoordinate             = 121,
    ZCoordinate             = 122,

    //distances, area and angles
    Distance                = 200,
    Radius                  = 201,
    Diameter                = 202,   
    Angle                   = 203
}
