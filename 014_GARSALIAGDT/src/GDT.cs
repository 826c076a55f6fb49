/*
 * Defines value classes for geometric tolerance checks and for dimension tolerances. Each check
 * class adds optional length values and sometimes a direction or zone type to its base check. Each
 * one offers the same four operations: Set copies from another instance, ToString gives a one-line
 * summary, Scale multiplies length values, and Dump logs one field per line. The GDTDimensionTol
 * hierarchy works the same way and adds binary serialization through BlurSerializer and comparison
 * within a tolerance. GDTIndicator and ISOCombinationSpecification turn lists of their entries
 * into a single line of text or a log block.
 */
namespace GARSALIA.GDT;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Geometry;

/// <summary>
/// Line-profile check that adds a direction and two optional lengths to the basic tolerance check.
/// A null length means the value is absent, and NVector3.Invalid means no direction is set.
/// </summary>
public class GDTCheckLineProfile : GDTCheckBasicTol
{
    public NVector3 Direction { get; set; } = NVector3.Invalid;

    public double? OuterTolerance { get; set; }

    public double? CrossSectionCriteria { get; set; }

    public GDTCheckLineProfile() {}

    /// <summary>
    /// All copying goes through Set, so building a copy and reassigning an existing instance share
    /// one path.
    /// </summary>
    public GDTCheckLineProfile(GDTCheckLineProfile source)
    {
        Set(source);
    }
    /// <summary>
    /// Base fields are copied first, then this class's own. When source is another check type, the
    /// cast gives null and each own field falls back to its default (invalid direction, null
    /// lengths), so values held before the call are cleared rather than kept.
    /// </summary>
    public override void Set(GDTBase source, GDTReuseMgr? reuseMgr = null)
    {
        base.Set(source, reuseMgr);

        var src = source as GDTCheckLineProfile;
        Direction = src?.Direction ?? NVector3.Invalid;
        OuterTolerance = src?.OuterTolerance;
        CrossSectionCriteria = src?.CrossSectionCriteria;
    }

    public override string ToString()
    {
        var doubleFormatString = DoubleFormatString;
        // Each direction component is formatted with DoubleFormatString and the three are joined
        // by commas. An invalid direction leaves the text after "Direction: " empty, while the
        // nullable lengths use the default double formatting and print "null".
        var directionString = Direction.IsValid()
            ? $"{Direction.x.ToString(doubleFormatString)},{Direction.y.ToString(doubleFormatString)},{Direction.z.ToString(doubleFormatString)}"
            : "";

        return $"{base.ToString()}, " +
               $"Direction: {directionString}, " +
               $"OuterTolerance: {OuterTolerance?.ToString() ?? "null"}, " +
               $"CrossSectionCriteria: {CrossSectionCriteria?.ToString() ?? "null"}";
    }

    /// <summary>
    /// Only length values follow sLength, and Direction is left unchanged. For example,
    /// OuterTolerance 0.05 with sLength 25.4 becomes 1.27, and a null value stays null.
    /// </summary>
    public override void Scale(double sLength, double sAngle, GDTReuseMgr? reuseMgr = null)
    {
        base.Scale(sLength, sAngle, reuseMgr);
        if (OuterTolerance != null) OuterTolerance *= sLength;
        if (CrossSectionCriteria != null) CrossSectionCriteria *= sLength;
    }

    /// <summary>
    /// Base lines come first, then this class's fields indented three more spaces, so nested output
    /// lines up under its base. The direction is formatted the same way as in ToString.
    /// </summary>
    public override void Dump(string indent, LogMethod logger)
    {
        var doubleFormatString = DoubleFormatString;

        base.Dump(indent, logger);
        indent += "   ";
        var directionString = Direction.IsValid() ? $"{Direction.x.ToString(doubleFormatString)},{Direction.y.ToString(doubleFormatString)},{Direction.z.ToString(doubleFormatString)}" : string.Empty;
        logger($"{indent}Direction: " + directionString);
        logger($"{indent}OuterTolerance: " + (OuterTolerance?.ToString() ?? "null"));
        logger($"{indent}CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null"));
    }
}

/// <summary>
/// Adds no members of its own: every field comes from GDTCheckOrientation, and the copy constructor
/// only routes through Set.
/// </summary>
public class GDTCheckParallelism     :   GDTCheckOrientation
{
    public GDTCheckParallelism() {}

    public GDTCheckParallelism(GDTCheckParallelism source)
    {
        Set(source);
    }
};

public class GDTCheckPerpendicularity :   GDTCheckOrientation
{
    public GDTCheckPerpendicularity() {}

    public GDTCheckPerpendicularity(GDTCheckPerpendicularity source)
    {
        Set(source);
    }
}

public class GDTCheckRadius : GDTCheckDimensionLengthUnits
{
    public GDTCheckRadius() {}

    public GDTCheckRadius(GDTCheckRadius source)
    {
        Set(source);
    }
};

/// <summary>
/// Straightness check with a direction, per-unit-length settings, a cross-section value and a zone
/// type limited to cylindrical or surface.
/// </summary>
public class GDTCheckStraightness : GDTCheckBasicTolWithMatMod, IHaveGDTZoneType
{
    public NVector3 Direction { get; set; } = NVector3.Invalid;
    public double? PerUnitLength { get; set; }
    public double? PerUnitLengthStepOverPercent { get; set; }

    public double? CrossSectionCriteria { get; set; }

    /// <summary>
    /// Builds a new list on each read, so callers cannot change the allowed set, and the setter
    /// below reads it on every assignment.
    /// </summary>
    public List<GDTZoneType> AvailableZoneTypes
    {
        get
        {
            return [GDTZoneType.Cylindrical, GDTZoneType.Surface];
        }
    }

    private GDTZoneType _gdtZoneType;
    /// <summary>
    /// The setter throws InvalidOperationException for any value outside AvailableZoneTypes. For
    /// example, Spherical throws and leaves the current value unchanged.
    /// </summary>
    public GDTZoneType GDTZoneType
    {
        get
        {
            return _gdtZoneType;
        }
        set
        {
            if (!AvailableZoneTypes.Contains(value))
            {
                throw new InvalidOperationException();
            }
            _gdtZoneType = value;
        }
    }

    /// <summary>
    /// New instances start with a Surface zone, written straight to the field.
    /// </summary>
    public GDTCheckStraightness()
    {
        _gdtZoneType = GDTZoneType.Surface;
    }
    /// <summary>
    /// Does not run the parameterless constructor, so the zone type comes only from Set.
    /// </summary>
    public GDTCheckStraightness(GDTCheckStraightness source)
    {
        Set(source);
    }
    /// <summary>
    /// Same copy-or-reset pattern as the other checks. When source is not a straightness check, the
    /// zone type becomes Cylindrical, not the Surface given by the parameterless constructor, so a
    /// reset instance and a new one differ.
    /// </summary>
    public override void Set(GDTBase source, GDTReuseMgr? reuseMgr = null)
    {
        base.Set(source, reuseMgr);

        var src = source as GDTCheckStraightness;
        this.GDTZoneType = src?.GDTZoneType ?? GDTZoneType.Cylindrical;
        Direction = src?.Direction                      ?? NVector3.Invalid;
        PerUnitLength = src?.PerUnitLength;
        PerUnitLengthStepOverPercent = src?.PerUnitLengthStepOverPercent;
        CrossSectionCriteria = src?.CrossSectionCriteria;
    }
    /// <summary>
    /// Direction is printed with NVector3's own ToString, not component by component with
    /// DoubleFormatString as the line-profile check does.
    /// </summary>
    public override string ToString()
    {
        return base.ToString() +
            $", ZoneType: {this.GDTZoneType}" +
            $", Direction: {Direction}" +
            $", PerUnitLength: {PerUnitLength?.ToString() ?? "null"}" +
            $", PerUnitLengthStepOverPercent: {PerUnitLengthStepOverPercent?.ToString() ?? "null"}" +
            $", CrossSectionCriteria: {CrossSectionCriteria?.ToString() ?? "null"}";
    }
    /// <summary>
    /// PerUnitLength and CrossSectionCriteria scale, but PerUnitLengthStepOverPercent does not. For
    /// example, PerUnitLength 25 with sLength 2 becomes 50, while a step-over of 30 stays 30.
    /// </summary>
    public override void Scale(double sLength, double sAngle, GDTReuseMgr? reuseMgr = null)
    {
        base.Scale(sLength, sAngle, reuseMgr);
        if (this.PerUnitLength != null) this.PerUnitLength *= sLength;
        if (this.CrossSectionCriteria != null) this.CrossSectionCriteria *= sLength;
    }
    public override void Dump(string indent, LogMethod logger)
    {
        base.Dump(indent, logger);
        indent += "   ";
        logger($"{indent}ZoneType: {this.GDTZoneType}");
        logger($"{indent}Direction: {Direction}");
        logger($"{indent}PerUnitLength: " + (PerUnitLength?.ToString() ?? "null"));
        logger($"{indent}PerUnitLengthStepOverPercent: " + (PerUnitLengthStepOverPercent?.ToString() ?? "null"));
        logger($"{indent}CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null"));
    }
}

/// <summary>
/// Surface-profile check whose only addition to the basic tolerance is an optional outer tolerance.
/// </summary>
public class GDTCheckSurfaceProfile : GDTCheckBasicTol
{
    public double? OuterTolerance { get; set; }

    public GDTCheckSurfaceProfile() { }

    public GDTCheckSurfaceProfile(GDTCheckSurfaceProfile source)
    {
        Set(source);
    }

    /// <summary>
    /// A source of any other type resets OuterTolerance to null.
    /// </summary>
    public override void Set(GDTBase source, GDTReuseMgr? reuseMgr = null)
    {
        base.Set(source, reuseMgr);

        var src = source as GDTCheckSurfaceProfile;
        OuterTolerance = src?.OuterTolerance;
    }

    public override string ToString()
    {
        var doubleFormatString = DoubleFormatString;
        return $"{base.ToString()}, " + $"OuterTolerance: {OuterTolerance?.ToString() ?? "null"}";
    }

    /// <summary>
    /// For example, OuterTolerance 0.2 with sLength 0.5 becomes 0.1.
    /// </summary>
    public override void Scale(double sLength, double sAngle, GDTReuseMgr? reuseMgr = null)
    {
        base.Scale(sLength, sAngle, reuseMgr);
        if (OuterTolerance != null)
        {
            OuterTolerance *= sLength;
        }
    }

    public override void Dump(string indent, LogMethod logger)
    {
        var doubleFormatString = DoubleFormatString;

        base.Dump(indent, logger);
        indent += "   ";
        logger($"{indent}OuterTolerance: " + (OuterTolerance?.ToString() ?? "null"));
    }
}

/// <summary>
/// Symmetry check with a direction and an optional opposed-points length.
/// </summary>
public class GDTCheckSymmetry : GDTCheckBasicTolWithMatMod
{
    public NVector3 Direction { get; set; } = NVector3.Invalid;

    public double? OpposedPointsCriteria { get; set; }

    public GDTCheckSymmetry() {}

    public GDTCheckSymmetry(GDTCheckSymmetry source)
    {
        Set(source);
    }

    /// <summary>
    /// Uses a type pattern instead of the null-conditional form, but the outcome matches the other
    /// Set methods: a source of another type resets both fields.
    /// </summary>
    public override void Set(GDTBase source, GDTReuseMgr? reuseMgr = null)
    {
        base.Set(source, reuseMgr);

        if (source is GDTCheckSymmetry src)
        {
            Direction = src.Direction;
            OpposedPointsCriteria = src.OpposedPointsCriteria;
        }
        else
        {
            Direction = NVector3.Invalid;
            OpposedPointsCriteria = null;
        }
    }

    public override string ToString()
    {
        return base.ToString() +
         $", Direction: {Direction}" +
         $", OpposedPointsCriteria: {OpposedPointsCriteria?.ToString() ?? "null"}";
    }

    /// <summary>
    /// Only the opposed-points length scales, and Direction is kept as is.
    /// </summary>
    public override void Scale(double sLength, double sAngle, GDTReuseMgr? reuseMgr = null)
    {
        base.Scale(sLength, sAngle, reuseMgr);
        if (OpposedPointsCriteria != null)
        {
            OpposedPointsCriteria *= sLength;
        }
    }

    public override void Dump(string indent, LogMethod logger)
    {
        base.Dump(indent, logger);
        indent += "   ";
        logger($"{indent}Direction: " + Direction.ToString());
        logger($"{indent}OpposedPointsCriteria: " + (OpposedPointsCriteria?.ToString() ?? "null"));
    }
}

public class GDTCheckTotalRunout : GDTCheckBasicTol
{
    public GDTCheckTotalRunout() {}

    public GDTCheckTotalRunout(GDTCheckTotalRunout source)
    {
        Set(source);
    }
}

/// <summary>
/// Position check whose zone may be cylindrical, spherical or planar, with optional projected-zone
/// lengths, a cross-section value and a direction.
/// </summary>
public class GDTCheckTruePosition :   GDTCheckBasicTolWithMatMod, IHaveGDTZoneType, IHaveProjectedZone
{
    public NVector3 Direction { get; set; } = NVector3.Invalid;
    public double? ProjectedZone { get; set; }
    public double? ProjectedZoneOffsetDistance { get; set; }
    public double? CrossSectionCriteria { get; set; }

    public List<GDTZoneType> AvailableZoneTypes
    {
        get
        {
            return [GDTZoneType.Cylindrical, GDTZoneType.Spherical, GDTZoneType.Planar];
        }
    }

    /// <summary>
    /// Field initializers run in every constructor, so the copy constructor also starts from Planar
    /// before Set overwrites it.
    /// </summary>
    private GDTZoneType _gdtZoneType = GDTZoneType.Planar;
    public GDTZoneType GDTZoneType
    {
        get
        {
            return _gdtZoneType;
        }
        set
        {
            if (!AvailableZoneTypes.Contains(value))
            {
                throw new InvalidOperationException();
            }
            _gdtZoneType = value;
        }
    }

    public GDTCheckTruePosition()
    {
        _gdtZoneType = GDTZoneType.Planar;
    }

    public GDTCheckTruePosition(GDTCheckTruePosition source)
    {
        Set(source);
    }

    /// <summary>
    /// A source that is not a position check gives a Cylindrical zone and clears the other fields.
    /// Cylindrical is in AvailableZoneTypes, so this reset never throws.
    /// </summary>
    public override void Set(GDTBase source, GDTReuseMgr? reuseMgr = null)
    {
        base.Set(source, reuseMgr);

        if (source is GDTCheckTruePosition src)
        {
            this.GDTZoneType = src.GDTZoneType;
            ProjectedZone = src.ProjectedZone;
            ProjectedZoneOffsetDistance = src.ProjectedZoneOffsetDistance;
            CrossSectionCriteria = src.CrossSectionCriteria;
            Direction = src.Direction;
        }
        else
        {
            this.GDTZoneType = GDTZoneType.Cylindrical;
            ProjectedZone = null;
            ProjectedZoneOffsetDistance = null;
            CrossSectionCriteria = null;
            Direction = NVector3.Invalid;
        }
    }

    public override string ToString()
    {
        // The offset-distance segment is left out entirely when it is null, while every other
        // field prints "null". For example, ProjectedZone 5 with no offset gives ", ProjectedZone:
        // 5, CrossSectionCriteria: ...".
        return base.ToString() +
            $", ZoneType: {this.GDTZoneType}" +
            $", ProjectedZone: {ProjectedZone?.ToString() ?? "null"}" +
            $"{(ProjectedZoneOffsetDistance != null ? $", ProjectedZoneOffsetDistance: {ProjectedZoneOffsetDistance}" : "")}" +
            $", CrossSectionCriteria: {CrossSectionCriteria?.ToString() ?? "null"}" +
            $", Direction: {Direction}";
    }
    /// <summary>
    /// All three optional lengths scale and Direction is kept.
    /// </summary>
    public override void Scale(double sLength, double sAngle, GDTReuseMgr? reuseMgr = null)
    {
        base.Scale(sLength, sAngle, reuseMgr);
        if (this.ProjectedZone != null) this.ProjectedZone *= sLength;
        if (this.ProjectedZoneOffsetDistance != null) this.ProjectedZoneOffsetDistance *= sLength;
        if (this.CrossSectionCriteria != null) this.CrossSectionCriteria *= sLength;
    }
    public override void Dump(string indent, LogMethod logger)
    {
        base.Dump(indent, logger);
        indent += "   ";
        logger($"{indent}ZoneType: {this.GDTZoneType}");
        logger($"{indent}ProjectedZone: " + (ProjectedZone?.ToString() ?? "null"));
        // Follows ToString: no line is written for a null offset distance.
        if (ProjectedZoneOffsetDistance != null) { logger($"{indent}ProjectedZoneOffsetDistance: {ProjectedZoneOffsetDistance}"); }
        logger($"{indent}CrossSectionCriteria: " + (CrossSectionCriteria?.ToString() ?? "null"));
        logger($"{indent}Direction: {Direction}");
    }
}

public class GDTCheckWidth : GDTCheckDimensionLengthUnits
{
    public GDTCheckWidth() {}

    public GDTCheckWidth(GDTCheckWidth source)
    {
        Set(source);
    }
};

/// <summary>
/// Indicator with a type, a symbol and an optional datum. None = -1 marks an unset value, and the
/// real members count up from 0.
/// </summary>
public class GDTIndicator
{
    public enum EType
    {
        None = -1,
        DirectionFeature,
        CollectionPlane,
        IntersectionPlane,
        OrientationPlane,
    }

    public enum ESymbol
    {
        None = -1,
        Angularity,
        Perpendicularity,
        Parallelism,
        Symmetry,
        Runout
    }

    public EType Type { get; set; } = EType.None;
    public ESymbol Symbol { get; set; } = ESymbol.None;

    public GDTDatum? Datum { get; set; }

    public override string ToString()
    {
        // The datum appears by the label GDTDatum.GetDatumLabelFromName returns for its name, and
        // the whole segment is omitted when Datum is null.
        return $"Type: {Type}, Symbol: {Symbol}" +
               $"{(Datum != null ? ", Datum: " + GDTDatum.GetDatumLabelFromName(Datum.Name) : "")}";
    }

    /// <summary>
    /// Returns "" for a null or empty list, so callers can append the result without checking.
    /// Entries are joined with ", ", the same separator used inside each entry, so nothing in the
    /// text marks where one indicator ends.
    /// </summary>
    public static string ToString(List<GDTIndicator> Indicators)
    {
        if (Indicators == null || Indicators.Count == 0)
        {
            return "";
        }

        var indicatorStrings = Indicators.Select(indicator => indicator.ToString() ?? "");
        return "Indicators: " + string.Join(", ", indicatorStrings);
    }

    /// <summary>
    /// Logs nothing for a null or empty list. Otherwise it logs a header line, then each indicator
    /// on its own line indented three more spaces.
    /// </summary>
    public static void Dump(List<GDTIndicator> Indicators, string indent, LogMethod logger)
    {
        if (Indicators == null || Indicators.Count == 0)
        {
            return;
        }

        logger(indent + "Indicators:");
        indent += "   ";
        foreach (var indicator in Indicators)
        {
            logger($"{indent}{indicator}");
        }
    }
}

/// <summary>
/// Formats sequences of combination elements into one line.
/// </summary>
public static class ISOCombinationSpecification
{
    public enum Element
    {
        SZ,
        CZ,
        CZR
    }

    /// <summary>
    /// Walks items twice, once in Count and once in Select. For example, SZ and CZR give
    /// "CombinationElements: SZ, CZR".
    /// </summary>
    public static string ToString(IEnumerable<ISOCombinationSpecification.Element> items)
    {
        if (items == null || items.Count() == 0)
        {
            return "";
        }

        var indicatorStrings = items.Select(item => item.ToString() ?? "");
        return "CombinationElements: " + string.Join(", ", indicatorStrings);
    }

    /// <summary>
    /// Delegates to ToString, so all elements go on one log line at the given indent.
    /// </summary>
    public static void Dump(IEnumerable<ISOCombinationSpecification.Element> items, string indent, LogMethod logger)
    {
        if (items == null || items.Count() == 0)
        {
            return;
        }
        logger(indent + ToString(items));
    }
}

/// <summary>
/// Dimension tolerance holding only a nominal value, serialized as a single double.
/// </summary>
[Blur("GDTDimensionIsBasic")]
public class GDTDimensionIsBasic : GDTDimensionTol
{
    public double Nominal { get; set; }

    /// <summary>
    /// Writes only Nominal, because the abstract base has nothing to write. The deserializing
    /// constructor must read the same values in the same order.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        s.Write(Nominal);
    }
    /// <summary>
    /// base(s) reads nothing, so Nominal is the first and only value taken from the stream.
    /// </summary>
    protected GDTDimensionIsBasic(BlurSerializer s) : base(s)
    {
        Nominal = s.ReadDouble();
    }

    public GDTDimensionIsBasic() { }

    public GDTDimensionIsBasic(GDTDimensionIsBasic source)
    {
        Set(source);
    }

    /// <summary>
    /// A source of another tolerance type sets Nominal to 0.
    /// </summary>
    public override void Set(GDTDimensionTol source)
    {
        base.Set(source);
        GDTDimensionIsBasic? src = source as GDTDimensionIsBasic;
        Nominal = src?.Nominal ?? 0;
    }

    public override string ToString()
    {
        var doubleFormatString = GDTBase.DoubleFormatString;
        return $"{base.ToString()}, " +
               $"Nominal: {Nominal.ToString(doubleFormatString)}";
    }

    /// <summary>
    /// For example, Nominal 10 with s 25.4 becomes 254.
    /// </summary>
    public override void Scale(double s)
    {
        base.Scale(s);
        this.Nominal *= s;
    }

    public override void Dump(string indent, LogMethod logger)
    {
        var doubleFormatString = GDTBase.DoubleFormatString;
        base.Dump(indent, logger);
        indent += "   ";
        logger($"{indent}Nominal: " + this.Nominal.ToString(doubleFormatString));
    }

    /// <summary>
    /// The same reference is equal at once, and a different subtype is never equal. Otherwise the
    /// two nominals are compared within linearTolerance.
    /// </summary>
    public override bool IsEqualWithinTolerance(GDTDimensionTol tol, double linearTolerance = 1e-14)
    {
        if (this == tol) { return true; }
        if (tol is not GDTDimensionIsBasic tolBE) { return false; }
        return this.Nominal.IsEqualWithinTolerance(tolBE.Nominal, linearTolerance);
    }
}

/// <summary>
/// Abstract base for dimension tolerances. It declares serialization and tolerance comparison, and
/// its Set, Scale, ToString and Dump either do nothing or report the runtime type name, for
/// subclasses to extend.
/// </summary>
[Blur("GDTDimensionTol")]
public abstract class GDTDimensionTol : GARSALIA.Core.IBlurSerializable
{
    public abstract void Serialize(BlurSerializer s);

    protected GDTDimensionTol() { }

    /// <summary>
    /// Set is virtual, so this call runs the most-derived override even from the base constructor.
    /// </summary>
    protected GDTDimensionTol(GDTDimensionTol source)
    {
        Set(source);
    }

    /// <summary>
    /// Reads nothing from the stream, so each derived deserializing constructor reads its own
    /// fields after this one.
    /// </summary>
    protected GDTDimensionTol(BlurSerializer s) {}

    public virtual void Set(GDTDimensionTol source)
    {
    }

    /// <summary>
    /// Returns the runtime type name, so derived ToString output begins with, for example,
    /// "GDTDimensionTolLimit, Low: ...".
    /// </summary>
    public override string ToString()
    {
        return this.GetType().Name;
    }

    public virtual void Scale(double s) { }

    public virtual void Dump(string indent, LogMethod logger)
    {
        logger(indent + this.GetType().Name);
    }

    public abstract bool IsEqualWithinTolerance(GDTDimensionTol tol, double linearTolerance = 1e-14);
}

/// <summary>
/// Dimension tolerance given as a lower and an upper bound.
/// </summary>
[Blur("GDTDimensionTolLimit")]
public class GDTDimensionTolLimit : GDTDimensionTol
{
    public double Low { get; set; }

    public double High { get; set; }

    /// <summary>
    /// Writes Low then High, and the deserializing constructor reads them in that order. Changing
    /// one order without the other swaps the bounds on a round trip.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        s.Write(Low);
        s.Write(High);
    }
    protected GDTDimensionTolLimit(BlurSerializer s) : base(s)
    {
        Low = s.ReadDouble();
        High = s.ReadDouble();
    }

    public GDTDimensionTolLimit() { }

    public GDTDimensionTolLimit(GDTDimensionTolLimit source)
    {
        Set(source);
    }

    /// <summary>
    /// Both bounds become 0 when source is not a limit tolerance.
    /// </summary>
    public override void Set(GDTDimensionTol source)
    {
        base.Set(source);
        GDTDimensionTolLimit? src = source as GDTDimensionTolLimit;
        Low = src?.Low ?? 0;
        High = src?.High ?? 0;
    }

    public override string ToString()
    {
        var doubleFormatString = GDTBase.DoubleFormatString;
        return $"{base.ToString()}, " +
               $"Low: {Low.ToString(doubleFormatString)}, " +
               $"High: {High.ToString(doubleFormatString)}";
    }

    /// <summary>
    /// Both bounds scale by the same factor. For example, Low -0.1 and High 0.2 with s 10 become -1
    /// and 2.
    /// </summary>
    public override void Scale(double s)
    {
        base.Scale(s);
        this.Low *= s;
        this.High *= s;
    }
    public override void Dump(string indent, LogMethod logger)
    {
        var doubleFormatString = GDTBase.DoubleFormatString;
        base.Dump(indent, logger);
        indent += "   ";
        logger($"{indent}Low: " + this.Low.ToString(doubleFormatString));
        logger($"{indent}High: " + this.High.ToString(doubleFormatString));
    }
    /// <summary>
    /// Both bounds must match within linearTolerance. A match on only one of them returns false.
    /// </summary>
    public override bool IsEqualWithinTolerance(GDTDimensionTol tol, double linearTolerance = 1e-14)
    {
        if (this == tol) { return true; }
        if (tol is not GDTDimensionTolLimit tolBE) { return false; }
        return this.Low.IsEqualWithinTolerance(tolBE.Low, linearTolerance) &&
               this.High.IsEqualWithinTolerance(tolBE.High, linearTolerance);
    }
}
