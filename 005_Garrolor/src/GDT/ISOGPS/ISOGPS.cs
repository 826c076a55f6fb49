/*
 * Defines the ISO GPS enums, whose numeric values line up with a protobuf schema; each member's
 * OriginalName attribute holds its protobuf name. Some members are aliases that reuse another
 * member's number and are marked PreferredAlias = false, so Google.Protobuf uses the primary name
 * when it writes that number. An alias equals its primary at runtime: MathType.TwoDimensional ==
 * MathType.Default is true, and Enum.ToString may return either name.
 */
using System.Linq;

namespace Garrolor.GDT.ISOGPS
{
    /// <summary>
    /// The version of ISO GPS to use.
    /// </summary>
    public enum StandardVersion
    {
        /// <summary>
        /// The default ISO GPS version.
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("Default")]
        Default = 0,
        /// <summary>
        /// The ISO GPS version from 2018.
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("ISO_GPS_2018")]
        IsoGps2018 = 1,
        /// <summary>
        /// The ISO GPS version from 2025.
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("ISO_GPS_2025")]
        IsoGps2025 = 2,
    }

    /// <summary>
    /// The special indicator symbol relating a tolerance zone to its reference elements.
    /// </summary>
    public enum SpecialIndicatorSymbol
    {
        /// <summary>
        /// ParallelTo is 0, so a default or unset value reads as parallel-to.
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("PARALLEL_TO")]
        ParallelTo = 0,
        [Google.Protobuf.Reflection.OriginalName("PERPENDICULAR_TO")]
        PerpendicularTo = 1,
        [Google.Protobuf.Reflection.OriginalName("AT_A_DEFINED_ANGLE_TO")]
        AtADefinedAngleTo = 2,
        [Google.Protobuf.Reflection.OriginalName("SYMMETRICAL_TO")]
        SymmetricalTo = 3,
        [Google.Protobuf.Reflection.OriginalName("RUNOUT")]
        Runout = 4,
    }

    /// <summary>
    /// A diametrical or radial ShapeSymbol of a feature.
    /// </summary>
    public enum SizeShapeSymbol
    {
        /// <summary>
        /// None is 0, so a feature with no size shape symbol set reads as None.
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("NONE")]
        None = 0,
        [Google.Protobuf.Reflection.OriginalName("DIAMETRICAL")]
        Diametrical = 1,
        /// <summary>
        /// Cylindrical is the same value (1) as Diametrical, so code cannot tell the two apart once
        /// a value is stored.
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("CYLINDRICAL", PreferredAlias = false)]
        Cylindrical = Diametrical,
        [Google.Protobuf.Reflection.OriginalName("SPHERICAL")]
        Spherical = 2,
        [Google.Protobuf.Reflection.OriginalName("RADIAL_ARC")]
        RadialArc = 3,
        [Google.Protobuf.Reflection.OriginalName("PERPENDICULAR_TO_RADIAL")]
        PerpendicularToRadial = 4,
    }

    /// <summary>
    /// The type of mathematical method applied in tolerance evaluation.
    /// </summary>
    public enum MathType
    {
        [Google.Protobuf.Reflection.OriginalName("DEFAULT")]
        Default = 0,
        /// <summary>
        /// MtUnspecified and, below, TwoDimensional both equal Default (0), so a switch cannot give
        /// them separate case labels; the compiler rejects duplicate case values.
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("MT_UNSPECIFIED", PreferredAlias = false)]
        MtUnspecified = Default,
        [Google.Protobuf.Reflection.OriginalName("TWO_DIMENSIONAL", PreferredAlias = false)]
        TwoDimensional = Default,
        [Google.Protobuf.Reflection.OriginalName("LEAST_SQUARES")]
        LeastSquares = 1,
        [Google.Protobuf.Reflection.OriginalName("MIN_MAX")]
        MinMax = 2,
        [Google.Protobuf.Reflection.OriginalName("CONSTRAINED_L2")]
        ConstrainedL2 = 3,
    }

    /// <summary>
    /// The zero value is RegardlessOfMaterial, so default(MaterialModifier) or an unset field means
    /// regardless of material.
    /// </summary>
    public enum MaterialModifier
    {
        [Google.Protobuf.Reflection.OriginalName("RegardlessOfMaterial")]
        RegardlessOfMaterial = 0,
        [Google.Protobuf.Reflection.OriginalName("None", PreferredAlias = false)]
        None = RegardlessOfMaterial,
        [Google.Protobuf.Reflection.OriginalName("MaximumMaterial")]
        MaximumMaterial = 1,
        /// <summary>
        /// Mmr is the same value as MaximumMaterial (1), and Lmr below is the same as LeastMaterial
        /// (2).
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("Mmr", PreferredAlias = false)]
        Mmr = MaximumMaterial,
        [Google.Protobuf.Reflection.OriginalName("LeastMaterial")]
        LeastMaterial = 2,
        [Google.Protobuf.Reflection.OriginalName("Lmr", PreferredAlias = false)]
        Lmr = LeastMaterial,
    }

    /// <summary>
    /// SquarePerUnit is 0, so an unset per-unit flatness shape reads as square.
    /// </summary>
    public enum FlatnessPerUnitShapeSymbol
    {
        [Google.Protobuf.Reflection.OriginalName("SQUARE_PER_UNIT")]
        SquarePerUnit = 0,
        [Google.Protobuf.Reflection.OriginalName("DIAMETRICAL_PER_UNIT")]
        DiametricalPerUnit = 1,
        /// <summary>
        /// Circular is DiametricalPerUnit (1), and RectangularPrime below is RectangularPerUnit
        /// (2), so each pair stores as one number.
        /// </summary>
        [Google.Protobuf.Reflection.OriginalName("CIRCULAR", PreferredAlias = false)]
        Circular = DiametricalPerUnit,
        [Google.Protobuf.Reflection.OriginalName("RECTANGULAR_PER_UNIT")]
        RectangularPerUnit = 2,
        [Google.Protobuf.Reflection.OriginalName("RECTANGULAR_PRIME", PreferredAlias = false)]
        RectangularPrime = RectangularPerUnit,
    }
}
