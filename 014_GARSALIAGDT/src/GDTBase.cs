/*
 * Base for GD&T items that carry a name, an optional list of features and an optional frame, with
 * copy, unit conversion, scaling and logging that subclasses extend by overriding Set, Scale and
 * Dump and calling the base first. Convert builds a fresh object of the runtime type through
 * CreateInstance, copies this into it with Set, and then scales the copy by length and angle
 * factors. An optional GDTReuseMgr is passed through both copying and scaling so that objects
 * shared between items are copied and scaled once.
 */
using GARSALIA.Core;

namespace GARSALIA.GDT;


public class GDTBase
{
    /// <summary>
    /// Round-trip precision format that the tolerance classes use when printing doubles in ToString
    /// and Dump.
    /// </summary>
    public static readonly string DoubleFormatString = "g16";
    // --- Fields and Properties ---
    public string? Name { get; set; }
    public List<GDTFeature>? Features { get; set; }
    public NTransform? Frame { get; set; }

    // --- Constructors ---
    public GDTBase()
    {
    }

    public GDTBase(GDTBase source)
    {
        Set(source);
    }

    // --- Methods ---
    public virtual void Set(GDTBase? source, GDTReuseMgr? reuseMgr = null)
    {
        Name = source?.Name;
        Features = source?.Features?.DeepCopy(reuseMgr);
        // The frame gets its own NTransform copy so that scaling the copy leaves the source frame
        // untouched.
        Frame = source?.Frame is null ? null : new NTransform(source.Frame);
    }

    public override string ToString()
    {
        return $"{GetType().Name}, Name: {Name ?? ""}, # Feats: {Features?.Count ?? 0}, Frame: {Frame?.ToString() ?? "null"}";
    }

    public GDTBase Convert(UnitsProfile from, UnitsProfile to, GDTReuseMgr? reuseMgr = null)
    {
        GDTBase rv = this.CreateInstance();
        rv.Set(this, reuseMgr);
        // The check is by reference, so two distinct profile objects with equal units still
        // compute factors (both 1) and scale.
        if (ReferenceEquals(from, to))
            return rv;
        // The factors convert from the source units to the target units.
        double lengthFactor = UnitOfLength.GetConversionFactor(from.LengthUnits, to.LengthUnits);
        double angleFactor = UnitOfAngle.GetConversionFactor(from.AngleUnits, to.AngleUnits);
        rv.Scale(lengthFactor, angleFactor, reuseMgr);
        return rv;
    }
    public virtual void Scale(double sLength, double sAngle, GDTReuseMgr? reuseMgr = null)
    {
        Features?.Scale(sLength, sAngle, reuseMgr);

        // With no manager the comparison is null != true, so the frame is always scaled; with a
        // manager, an object it has already marked keeps its frame as is.
        if (reuseMgr?.IsObjectScaled(this) != true)
        {
            Frame?.ScaleTranslation(sLength);
            reuseMgr?.MarkObjectAsScaled(this);
        }
    }

    public virtual void Dump(string indent, LogMethod logger)
    {
        logger($"{indent}{GetType().Name}");
        indent += "   ";
        logger($"{indent}Name: {Name}");
        if (Features?.Any() == true)
        {
            logger($"{indent}Features:");
            for (int i = 0; i < Features.Count; ++i)
            {
                logger($"{indent}   Feature {i}:");
                Features[i].Dump(indent + "      ", logger);
            }
        }

        logger($"{indent}Frame: {Frame?.ToString() ?? "null"}");
    }
}
