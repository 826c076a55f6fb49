/*
 * One toleranced feature: its nominal geometry and optional mesh, an optional actual geometry
 * override, secondary directions, a working plane normal, a fit type and its own measurements. Set
 * makes an independent copy by calling MakeCopy on the geometry and the mesh and deep-copying the
 * measurements. Vector and enum values are copied by value and fall back to Invalid or Unset when
 * the source is null. Convert copies this feature through CreateInstance and Set and then scales
 * the copy. Scale passes length and angle factors to the geometries and the measurements but only
 * the length factor to the mesh. It leaves the direction vectors, the working plane normal and the
 * fit type unchanged. Unlike the GD&T items that hold features, this class takes no reuse manager,
 * so every feature copy is separate.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.GDT;

public class GDTFeature
{
    // --- Fields and Properties ---
    public string? Name { get; set; }
    public GeometryBase? Nominal { get; set; }
    public NMesh? NominalMesh { get; set; }
    /// <summary>
    /// Invalid marks a direction that has not been set; Set also restores it when the source is
    /// null.
    /// </summary>
    public NVector3 NominalSecondaryDirection { get; set; } = NVector3.Invalid;
    public GeometryBase? ActualOverride { get; set; }

    public NVector3 ActualSecondaryDirection { get; set; } = NVector3.Invalid;
    public List<GDTMeasurement>? Measurements { get; set; }

    public NVector3 WorkingPlaneNormal { get; set; } = NVector3.Invalid;
    public FitType FitType { get; set; } = FitType.Unset;

    // --- Constructors ---
    public GDTFeature()
    {
    }

    public GDTFeature(GDTFeature source)
    {
        Set(source);
    }

    // --- Methods ---
    public void Set(GDTFeature? source)
    {
        Name = source?.Name;
        // Geometry is copied, not shared, so scaling a converted feature leaves the source
        // geometry untouched.
        Nominal = source?.Nominal?.MakeCopy();
        NominalSecondaryDirection = source?.NominalSecondaryDirection ?? NVector3.Invalid;
        NominalMesh = source?.NominalMesh?.MakeCopy();

        ActualSecondaryDirection = source?.ActualSecondaryDirection ?? NVector3.Invalid;
        ActualOverride = source?.ActualOverride?.MakeCopy();

        // The measurements are deep-copied into a separate list, so the copy and the source do not
        // share measurement objects.
        Measurements = source?.Measurements?.DeepCopy() as List<GDTMeasurement>;
        WorkingPlaneNormal = source?.WorkingPlaneNormal ?? NVector3.Invalid;
        FitType = source?.FitType ?? FitType.Unset;
    }

    public override string ToString()
    {
        return $"{GetType().Name}, Name: {Name ?? "null"}, NominalType: {Nominal?.GetType().Name ?? "null"}, NominalSecondaryDirection: {NominalSecondaryDirection}, ActualType: {ActualOverride?.GetType().Name ?? "null"}, ActualSecondaryDirection: {ActualSecondaryDirection},  # Meas: {Measurements?.Count ?? 0}, WorkingPlaneNormal: {WorkingPlaneNormal}, FitType: {FitType}";
    }

    public GDTFeature Convert(UnitsProfile from, UnitsProfile to)
    {
        GDTFeature rv = this.CreateInstance();
        rv.Set(this);
        // Identical profile objects skip scaling and return a plain copy.
        if (ReferenceEquals(from, to))
            return rv;
        double lengthFactor = UnitOfLength.GetConversionFactor( from.LengthUnits, to.LengthUnits);
        double angleFactor = UnitOfAngle.GetConversionFactor(from.AngleUnits, to.AngleUnits);
        rv.Scale(lengthFactor, angleFactor);
        return rv;
    }

    public void Scale(double sLength, double sAngle)
    {
        Nominal?.Scale(sLength, sAngle);
        // The mesh receives only the length factor.
        NominalMesh?.Scale(sLength);
        ActualOverride?.Scale(sLength, sAngle);

        if (Measurements is not null)
        {
            foreach (GDTMeasurement meas in Measurements)
                meas.Scale(sLength, sAngle);
        }
    }

    public void Dump(string indent, LogMethod logger)
    {
        logger($"{indent}{GetType().Name}");
        indent += "   ";
        // A null name, nominal or actual is printed as "null", and the geometry type name comes
        // before its text.
        logger($"{indent}Name: {Name ?? "null"}" +
            $", Nominal: {Nominal?.GetType().Name ?? "null"}, {Nominal?.ToString() ?? "null"}, NominalSecondaryDirection: {NominalSecondaryDirection}" +
            $", Actual: {ActualOverride?.GetType().Name ?? "null"}, {ActualOverride?.ToString() ?? "null"}, ActualSecondaryDirection: {ActualSecondaryDirection}" +
            $", WorkingPlaneNormal: {WorkingPlaneNormal}, FitType: {this.FitType}");
        // Each measurement is dumped with extra indentation under its index.
        if (Measurements?.Any() == true)
        {
            logger($"{indent}Measurements:");
            for (int i = 0; i < Measurements.Count; ++i)
            {
                logger($"{indent}   Measurement {i}:");
                Measurements[i].Dump(indent + "      ", logger);
            }
        }
    }
}
