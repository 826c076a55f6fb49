using GARSALIA.GDT;

using System.Diagnostics.CodeAnalysis;
using System.Runtime.Intrinsics.Arm;
using System.Xml.Linq;

namespace GARSALIA.GDT;

/// <summary>
/// Controls internal algorithms and whether the ASME or ISO standard behavior is applied.
/// NOT designed for one gdtevalutator to do multiple! (Use 3 instances for a 3-2-1 eval.)
/// </summary>
public enum GDTEvaluationMethods
{
    /// <summary>
    /// Each evaluator instance is set to one method; a second standard needs its own instance.
    /// </summary>
    ASME1994,
    ASME2009,
    ASME2018,
    ISO1983,
    ISO2004,
    ISO2012,
    ISO2017,
    ASME_M816,
    Unimeasure,
    UnimeasureOnePlusApprox,
    Unimeasure85,
    Unimeasure97
}

/// <summary>
/// Defines a collection of material modifier options that can be applied to GD&T (Geometric Dimensioning and Tolerancing) evaluations.
/// </summary>
public enum GDTMatMod
{
    None = 0,        // No modifier is applied. 
    /// <summary>
    /// This stays for compatibility with stored values; None now covers the no-modifier case.
    /// </summary>
    [Obsolete]
    RFS,             // Regardless of Feature Size; no dependency on feature size.
    MMC,             // Maximum Material Condition; allocates tolerance as the part deviates from maximum material size.
    LMC,             //	Least Material Condition; allocates tolerance to ensure the part stays within its least material dimensions.
    AboutSpecifiedDatumElement, // Not size-dependent, like RFS.
    Invalid = 5
}

/// <summary>
/// Integer values align with the ASME order letters A, B, C
/// </summary>
public enum GDTDatumOrder
{
	/// <summary>
	/// Zero is reserved as Invalid so that an unset order is never taken for Primary.
	/// </summary>
	Invalid = 0,
	Primary = 1,
	Secondary = 2,
	Tertiary = 3,
	None = Invalid,
	PrimarySecondaryTertiary = Primary,
	SecondaryTertiary = Secondary,
	TertiaryOnly = Tertiary,
	PrimaryDatum = Primary,
	SecondaryDatum = Secondary,
	TertiaryDatum = Tertiary
}

/// <summary>
/// Specifies what the tolerance zone looks like (profile-of-line uses none of these)
/// </summary>
public enum GDTZoneType
{
	/// <summary>
	/// This is -1 so that Cylindrical keeps the value 0; profile of a line uses None.
	/// </summary>
	None = -1,
	Cylindrical = 0,
	Spherical = 1,
	Planar = 2,
	Surface = 3,
	TwoParallelPlanes = Planar,
	SpreadCylindrical = 4,
	FullyDefinedSphereRectangleSlot = 5,
	Cylinder = Cylindrical,
	CylindricalDiameter = Cylindrical,
	Sphere = Spherical,
	SphericalDiameter = Spherical,
	TwoParallel = Planar,
	Bilateral = Planar,
	SQUARE = 8,
	DIAMETER = Cylindrical,
	SPHERE = Spherical,
	WIDTH = Planar
}

/// <summary>
/// This conforms to the ASME-defined composite position tolerance frame feature control options.
/// Later FS 1101-2018 now says you can have a composite G-T-G, G, N, N-T, N-T-T
/// Anyway, we might want to have a single frame PCT, so we're going to allow for N, N-T, N-T-T.  Just those for now.
/// If they pick one or two datums at all, it's G but we don't know exactly what the count is.
/// </summary>
public enum AssociatedTolerancedFeatureSymbol
{
	/// <summary>
	/// The letters stand as they are; the summary above lists the combinations that are allowed.
	/// </summary>
	None,
	C,
	G,
	N,
	T,
	X,
	F
}

/// <summary>
/// How to fit the feature, used for composite position tolerances (PCT 1-1-1) and composite angularity/parallelism/perpendicularity tolerances (ACT 1-1-1)
/// (Composite profile tolerances (ACT 1-1-1) always fit features to the nominal).
/// </summary>
public enum FitType
{
	/// <summary>
	/// Zero means no fit type was chosen, so a default value never picks a fit by accident.
	/// </summary>
	Unset = 0,
	LeastSquares = 1,
	LeastSquaresMaxPoint = 2,
    LeastSquaresMinPoint = 3,
	MinCircumscribe = 4,
	MaxInscribe = 5,
	IntrinsicFeatureOfSize = 6
}

/// <summary>
/// Defines the available zone types for straightness feature controls.
/// </summary>
public enum GDTStraightnessZoneType
{
	/// <summary>
	/// Specifies a cylindrical tolerance zone for straightness controls.
	/// </summary>
	Cylindrical,

	/// <summary>
	/// Specifies a planar surface tolerance zone for straightness controls.
	/// </summary>
	Surface
}

public enum GDTOrientationZoneType
{
	/// <summary>
	/// Specifies a planar tolerance zone for orientation controls.
	/// </summary>
	Planar,

	/// <summary>
	/// Specifies a cylindrical tolerance zone for orientation controls.
	/// </summary>
	Cylindrical
}

/// <summary>
/// Defines the available zone types for position controls.
/// </summary>
public enum GDTTruePositionZoneType
{
	/// <summary>
	/// Specifies a cylindrical tolerance zone for position controls.
	/// </summary>
	Cylindrical,

	/// <summary>
	/// Specifies a spherical tolerance zone for position controls.
	/// </summary>
	Spherical,

	/// <summary>
	/// Specifies a planar tolerance zone for position controls.
	/// </summary>
	Planar
}

/// <summary>
/// None means the flatness is not evaluated per unit area.
/// </summary>
public enum GDTFlatnessPerUnitAreaType
{
	None,
	Rectangular,
	Circular,
	Square,
	RightRectangularSolid,
	LengthByWidth = Rectangular,
	LengthWidth = Rectangular,
	Diameter = Circular,
	RectangularArea = Rectangular,
	CircularArea = Circular,
	SquareArea = Square,
	// The per-unit-area box and the feature control frame: ticked is a length by width area, unticked none.
	AreaOnly = Rectangular,
	False = None,
	True = Rectangular
}
