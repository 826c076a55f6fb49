/*
 * Declares enums shared across the metrology data: plane directions, construction methods, check
 * criteria with what they represent and their tolerance state, obsolete cloud data kinds,
 * alignment states, annotation shapes and dimensionable characteristics. Several enums fix their
 * numbers explicitly and leave gaps. Many also give one number two or more names, so members are
 * best compared by value, and a name read back from a value may be any of its aliases.
 */
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology;

#region Global Enums
public enum PlaneDirection
{
    XZ,
    YZ,
    XY,
}

#endregion

#region Construction
/// <summary>
/// Unknown is 0, so an unset value reads as Unknown; members count up by one from there, reaching
/// 47 at MeasuredGeometry.
/// </summary>
public enum ConstructionMethod
{
    Unknown = 0,
    Auto,
    FitToPoints,
    FitToCloud,
    SinglePointCircle,
    ExtractFromCloud,
    CylinderPlaneIntersection,
    ConePlaneIntersection,
    PlanePlaneIntersection,
    LineProjectedToPlane,
    MutualPerpendicular,
    BetweenPointAndLine,
    BetweenPointAndIPlanar,
    FromObjectAxis,
    LineLineBisector,
    ParallelThroughPoint,
    PlanePlaneBisector,
    PointAndDirection,
    OffsetPlane,
    FitToPointsAndClouds,
    SinglePoint,
    LinePlaneIntersection,
    ThreePlaneIntersection,
    PointProjectedToLine,
    LineLineMutualPerpMidpoint,
    ObjectMidPoint,
    PlanarLineLineIntersection,
    /// <summary>
    /// UNUSED and UNUSED2 take 27 and 28; removing or reordering them would shift
    /// ConeCylinderIntersection (29) and every later implicit member, changing their numbers.
    /// </summary>
    UNUSED,
    UNUSED2,
    ConeCylinderIntersection,
    EndA,
    EndB,
    LineCircleIntersection,
    PlaneCircleIntersection,
    ProbedEdgePoint,
    ScanEdgePointBH,
    ScanEdgePointBK,
    ConeConeIntersection,
    LineConeIntersection,
    LineCylinderIntersection,
    ProjectToReference,
    OffsetAlongNormal,
    PlaneSphereIntersection,
    AtRadiusOnCone,
    ExtractFromMesh,
    AtPointWithRadius,
    FromTangentLinesAtRadius,
    MeasuredGeometry,
    /// <summary>
    /// Explicit numbering resumes at 56, leaving 48 to 55 unassigned, and later members skip
    /// further values.
    /// </summary>
    ByRadii = 56,
    CircleToPlaneProjection = 58,
    Cone = 60,
    Construct = 61,
    Construction = 63,
    ConstructionByParabola = 64,
    ConstructionByPoints = 65,
    Estimation = 72,
    FilterGeometryToCenter = 76,
    FreeVector = 79,
    LengthVector = 85,
    LineSegment = 89,
    LMSPlane = 90,
    Plane = 98,
    PointByCircle = 100,
    PointFromSinglePoint = 102,
    Profile = 106,
    Rake = 108,
    Slice = 112,
    SurfacePoint = 114,
    SurfacePointVector = 115,
    Tangent = 116,
}

#endregion

#region Criteria
/// <summary>
/// Every member has an explicit value, None being 0; gaps at 4, 7, 11, 13 and 46 mean some numbers
/// cast to this type name no member.
/// </summary>
public enum Criteria
{
    //Angle Criteria
    None = 0,
    AngleBetween = 1,

    //Radius Criteria
    Radius = 2,

    //Diameter Criteria
    Diameter = 3,

    //Angle of Cone
    IncludedAngle = 5,

    //Half Angle of Cone
    IncludedHalfAngle = 6,

    //Sphere Axes
    MajorAxis = 8,
    MinorAxis = 9,

    //Linear Criteria
    Length = 10,
    Width = 12,

    MinorRadius = 14,

    //Position Criteria
    OriginX = 15,
    OriginY = 16,
    OriginZ = 17,
    OriginMag = 18,
    FocalLength = 19,
    LengthX = 20,
    LengthY = 21,
    LengthZ = 22,
    LengthXY = 23,
    LengthXZ = 24,
    LengthYZ = 25,

    //GD&T Criteria
    GDTFlatness = 26,
    GDTCircularity = 27,
    GDTCylindricity = 28,
    GDTStraightness = 29,
    GDTLineProfile = 30,
    GDTSurfaceProfile = 31,
    GDTPerpendicularity = 32,
    GDTParallelism = 33,
    GDTAngularity = 34,
    GDTTruePosition = 35,
    GDTSymmetry = 36,
    GDTCircularRunout = 37,
    GDTTotalRunout = 38,
    GDTConcentricity = 39,
    GDTDiameter = 40,
    GDTRadius = 41,
    GDTWidth = 42,
    GDTCompositeTruePosition = 43,
    GDTCompositeSurfaceProfile = 44,
    GDTCompositeLineProfile = 45,

    //Diameter Variation Criteria
    DiameterMin = 47,
    DiameterMax = 48,

    //Radius Variation Criteria
    PatternAngles = 49,
    PatternRadii = 50,

    //Error Criteria
    MaxFitError = 51,
    Max = 52,
    Min = 53,
    Rms = 54,

    //Distance to Axis
    DistanceToAxis = 55,

    //Magnitude of Compensated Origin
    CompensatedMag = 56,
    RotationAboutX = 57,
    RotationAboutY = 58,
    RotationAboutZ = 59,

    OriginR = 60,
    OriginTheta = 61,

    MaxLength = 62,
    MinLength = 63,

    CompensatedX = 64,
    CompensatedY = 65,
    CompensatedZ = 66,
    CompensatedR = 67,
    CompensatedTheta = 68,
    MaxMinDeviation = 69,
    DeviationAlongNormal = 70,
    Avg = 71,

    VertexX = 72,
    VertexY = 73,
    VertexZ = 74,
    VertexR = 75,
    VertexTheta = 76,
    VertexDeviation = 77,

    FocalPointX = 78,
    FocalPointY = 79,
    FocalPointZ = 80,
    FocalPointR = 81,
    FocalPointTheta = 82,
    FocalPointDeviation = 83,

    CenterX = 84,
    CenterY = 85,
    CenterZ = 86,
    CenterMag = 87,
    CenterR = 88,
    CenterTheta = 89,

    MinorDiameter = 90,

    /// <summary>
    /// Numbering jumps from MinorDiameter at 90 to 300, and from here on the values are sparse.
    /// </summary>
    CustomLength = 300,
    CustomAngle = 301,
    ActualSphericalXPosition = 302,
    ActualSphericalYPosition = 303,
    ActualSphericalZPosition = 304,
    AngleHAlignZX = 308,
    AngleHAlignZY = 309,
    AngleLine = 310,
    AngleMixed = 311,
    AnglePlanar = 312,
    ApexN = 314,
    ApexP = 315,
    CircularityRadius = 320,
    CircularityRadiusCone = 321,
    CircularityRadiusMax = 322,
    CircularityRadiusMaxCone = 323,
    CircularityRadiusMaxParaboloid = 324,
    CircularityRadiusMin = 325,
    CircularityRadiusMinCone = 326,
    CircularityRadiusMinParaboloid = 327,
    CircularityRadiusParaboloid = 328,
    CircularityRadiusPlusMinus = 329,
    ConeCircularityRadiusPlusMinus = 337,
    ConeCircularityRadiusPlusMinusTotal = 338,
    DiameterCylindricity = 345,
    DiameterCylindricityFormPlusMinus = 346,
    DiameterInRangeParaboloid = 347,
    DiameterOverallPlusMinus = 348,
    DiameterSegmentedPlusMinusAbsolute = 349,
    DiameterSegmentedPlusMinusTotal = 350,
    FormedDiameter = 353,
    FormedRadius = 354,
    HAlignX = 356,
    HAlignXYZ = 357,
    HAlignY = 358,
    HAlignZ = 359,
    JitterAngle = 360,
    JitterMag = 361,
    JitterX = 362,
    JitterY = 363,
    JitterZ = 364,
    LineProfileGlobal = 366,
    LineProfileGlobalCone = 367,
    LineProfileGlobalParaboloid = 368,
    LineProfileLocal = 369,
    LineProfileLocalCone = 370,
    LineProfileLocalParaboloid = 371,
    NominalSphericalXPosition = 374,
    NominalSphericalYPosition = 375,
    NominalSphericalZPosition = 376,
    NonConcentric = 380,
    ProfileForAccuracyOfTheTangent = 387,
    ProfileForDirectionOfTheUnitNormal = 388,
    RelativeOrientation = 393,
    SingleAngle = 400,
    SingleProfile = 404,
    SurfaceComparison = 406,
    URxRotation = 412,
    URyRotation = 413,
    URzRotation = 414,
    UTranslation = 415,
    UvwOrientation = 416,
    UXTranslation = 417,
    UYTranslation = 418,
    UZTranslation = 419,
    XNormal = 422,
    YNormal = 425,
    ZNormal = 428,
    ZonePositionalTarget = 429,
    LinearRunoutFIM = 431,
    AngularRunoutFIM = 432,
    CircularLocation = 433,
    CustomMetric = 434,
    CustomMagnitudes = 435,
    CustomVectors = 436,
    ApproachGradeAndClaimants = 437,
    StandardDeviation = 438
}

/// <summary>
/// Length and Angle are aliases of Lengths (0) and Angles (1), so they compare equal and ToString
/// may return either name.
/// </summary>
public enum CriteriaIsRepresenting
{
    Lengths,
    Angles,
    Length = Lengths,
    Angle = Angles
}

/// <summary>
/// NoValue is 0 and thus the default, while None is 5; the aliases map NotApplicable to NoTolerance
/// (1), In and Pass to InTolerance (2), and Out and Fail to OutOfTolerance (3).
/// </summary>
public enum CriteriaDeviationState
{
    NoValue,
    NoTolerance,
    InTolerance,
    OutOfTolerance,
    Accepted,
    None,
    NotApplicable = NoTolerance,
    In = InTolerance,
    Pass = InTolerance,
    Out = OutOfTolerance,
    Fail = OutOfTolerance
}
#endregion

#region Cloud
#pragma warning disable CS0618 // Type or member is obsolete

[Obsolete]
public enum CloudDataType
{
    PointData,
    ScanLineData,
    VoxelData,
}

#pragma warning restore CS0618 // Type or member is obsolete
#endregion

#region Other
/// <summary>
/// TooFewReferences jumps to 10, leaving 6 to 9 free, and the last four members are aliases:
/// ComputationFailed is Invalid (0), NominalsContainMovingObjects is NominalsMoving (2),
/// ActualsContainFixedObjects is ActualsNotMoving (3) and Active is Valid (4).
/// </summary>
public enum AlignmentState
{
    Invalid = 0,
    Approximate,
    NominalsMoving,
    ActualsNotMoving,
    Valid,
    WouldBreakPhysicalToy,
    TooFewReferences = 10,
    Active = Valid,
    ActualsContainFixedObjects = ActualsNotMoving,
    ComputationFailed = Invalid,
    NominalsContainMovingObjects = NominalsMoving
}
public enum AnnotationType
{
    TextBox = 0,
    Ellipse,
    Rectangle,
    Line,
    Image,
    ContentRegion,
    /// <summary>
    /// Border, FramedRegion and Title all equal ContentRegion (5), and Text equals TextBox (0), so
    /// a stored 5 cannot tell which of the four names was meant.
    /// </summary>
    Border = ContentRegion,
    FramedRegion = ContentRegion,
    Text = TextBox,
    Title = ContentRegion
}

/// <summary>
/// Values are explicit, with 11 and 15 unassigned; ParallelAngle, ParallelAngleDimensionID and
/// DimLinear all share the value 7.
/// </summary>
public enum DimensionableCharacteristicID
{
    Width = 0,
    Length = 1,
    Diameter = 2,
    SpanAngle = 3,
    IncludedAngle = 4,
    MinorAxis = 5,
    MajorAxis = 6,
    ParallelAngle = 7,
    AngleID = 8,
    dcAngle1 = 9,
    dcLength1 = 10,
    Ellipse_Major_Diameter = 12,
    Ellipse_Minor_Diameter = 13,
    LengthID = 14,
    ToyDiameter = 16,
    ToyLength = 17,
    // An angular dimension between parallel edges, drawn and dragged as a length.
    ParallelAngleDimensionID = ParallelAngle,
    DimLinear = ParallelAngle
}

#endregion
