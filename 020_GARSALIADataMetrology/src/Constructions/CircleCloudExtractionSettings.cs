/*
 * Stores the parameters that steer how points for a circle are pulled from a cloud (extraction
 * method, noise filter, boundary point use, and radial and depth offsets and bandwidths) and
 * pushes them into a CircleExtraction. ApplyToExtractionClassParameters copies either these values
 * or, when Automatic is set, the values of the registered factory default with the method forced
 * to Auto. ReviewExtractionClassResults later records the method the extractor reports as
 * selected. IsProfileEqual compares only the fields that matter for the chosen method, and Apply
 * copies the user-set values from another profile. Serialize and the BlurSerializer constructor
 * share one field order, with schema checks for fields that older data lacks.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Fitting.Geometry;

namespace GARSALIA.Data.Metrology.Constructions;

[Blur("CircleCloudExtractionSettings", schema: 2)]
public class CircleCloudExtractionSettings : BaseGeometryConstructionCloudExtractionSettings<CircleCloudExtractionSettings>
{
    public CircleExtraction.CircleExtractionMethod DesiredExtractionMethod;
    /// <summary>
    /// Filled from the extractor by ReviewExtractionClassResults; it is not serialized, not copied
    /// by Apply and not compared in IsProfileEqual.
    /// </summary>
    public CircleExtraction.CircleExtractionMethod LastExtractionMethod;
    public bool NoiseFilter;
    public bool UseBoundaryPoints;
    public double RadialOffset;
    public double RadialBandwidth;
    public double DepthOffset;
    public double DepthBandwidth;

    /// <summary>
    /// Adds one default-constructed instance to _factoryDefaults when the type is first
    /// initialized.
    /// </summary>
    static CircleCloudExtractionSettings()
    {
        _factoryDefaults.Add(new CircleCloudExtractionSettings());
    }

    public CircleCloudExtractionSettings() : base()
    {
        NoiseFilter = false;
        UseBoundaryPoints = false;
        DepthOffset = 0.1;
        DepthBandwidth = 0.4;
        RadialOffset = 0.1;
        RadialBandwidth = 0.1;
        DesiredExtractionMethod = CircleExtraction.CircleExtractionMethod.ThinShell;
    }

    public CircleCloudExtractionSettings(CircleCloudExtractionSettings other) : base(other)
    {
    }

    protected CircleCloudExtractionSettings(BlurSerializer s) : base(s)
    {
        // Schema 0 stored no NoiseFilter, and schemas below 2 stored no UseBoundaryPoints; the
        // missing fields keep their field default of false, because this constructor does not run
        // the default constructor's assignments.
        int schema = s.GetSavedSchema<CircleCloudExtractionSettings>(this);
        DesiredExtractionMethod = s.Read<CircleExtraction.CircleExtractionMethod>();
        if (schema >= 1)
            this.NoiseFilter = s.ReadBool();

        if (schema >= 2)
            this.UseBoundaryPoints = s.ReadBool();

        RadialOffset = s.ReadDouble();
        RadialBandwidth = s.ReadDouble();
        DepthOffset = s.ReadDouble();
        DepthBandwidth = s.ReadDouble();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        // Always writes the full schema 2 layout: the method, both flags, then the radial and
        // depth values, matching the read order.
        s.Write(DesiredExtractionMethod);
        s.Write(NoiseFilter);
        s.Write(UseBoundaryPoints);
        s.Write(RadialOffset);
        s.Write(RadialBandwidth);
        s.Write(DepthOffset);
        s.Write(DepthBandwidth);
    }

    public override void Apply(ISettingsProfile toCopy)
    {
        base.Apply(toCopy);
        if (toCopy is not CircleCloudExtractionSettings toCopycircle)
            return;

        NoiseFilter = toCopycircle.NoiseFilter;
        UseBoundaryPoints = toCopycircle.UseBoundaryPoints;
        RadialBandwidth = toCopycircle.RadialBandwidth;
        RadialOffset = toCopycircle.RadialOffset;
        DepthBandwidth = toCopycircle.DepthBandwidth;
        DepthOffset = toCopycircle.DepthOffset;
        DesiredExtractionMethod = toCopycircle.DesiredExtractionMethod;
    }

    public override bool IsProfileEqual(ISettingsProfile value)
    {
        // Rejects the comparison when the base profiles differ or when value is not a circle
        // profile.
        if (base.IsProfileEqual(value) is false || value is not CircleCloudExtractionSettings circleValue)
            return false;

        if (Automatic)
            // settings are ignored, must be the same if we are identifying them both as automatic
            return true;

        if (this.DesiredExtractionMethod != circleValue.DesiredExtractionMethod)
            return false;

        // For GaussKronrod the comparison stops at the method; offsets, bandwidths and flags are
        // not compared.
        if (DesiredExtractionMethod == CircleExtraction.CircleExtractionMethod.GaussKronrod)
            return true;

        // Radial offset and bandwidth are compared within tolerance for every remaining method.
        if (!DoubleExtensionMethods.IsEqualWithinTolerance(this.RadialBandwidth, circleValue.RadialBandwidth) ||
            !DoubleExtensionMethods.IsEqualWithinTolerance(this.RadialOffset, circleValue.RadialOffset))
            return false;

        // Revolved compares the two flags instead of the depth values; any other method, ThinShell
        // included, compares depth offset and bandwidth.
        if (this.DesiredExtractionMethod == CircleExtraction.CircleExtractionMethod.Revolved)
        {
            return this.NoiseFilter == circleValue.NoiseFilter &&
                this.UseBoundaryPoints == circleValue.UseBoundaryPoints;
        }

        return DoubleExtensionMethods.IsEqualWithinTolerance(this.DepthBandwidth, circleValue.DepthBandwidth) &&
            DoubleExtensionMethods.IsEqualWithinTolerance(this.DepthOffset, circleValue.DepthOffset);
    }

    public override void ReviewExtractionClassResults(GeometryExtraction extractor)
    {
        if (extractor is not CircleExtraction circleExtraction)
            return;

        LastExtractionMethod = circleExtraction.SelectedExtractionMethod;
    }

    public override void ApplyToExtractionClassParameters(GeometryExtraction extractor)
    {
        base.ApplyToExtractionClassParameters(extractor);

        if (extractor is not CircleExtraction circleExtractor)
            return;

        // In automatic mode this instance's own values are ignored: the method is set to Auto and
        // every flag and numeric parameter comes from the first factory default.
        if (Automatic is true)
        {
            // return everything to its default
            CircleCloudExtractionSettings defaultSetting = (CircleCloudExtractionSettings)FactoryDefaults[0];
            circleExtractor.desiredExtractionMethod = CircleExtraction.CircleExtractionMethod.Auto;
            circleExtractor.NoiseFilter = defaultSetting.NoiseFilter;
            circleExtractor.UseBoundaryPoints = defaultSetting.UseBoundaryPoints;
            circleExtractor.radialOffset = defaultSetting.RadialOffset;
            circleExtractor.radialBandWidth = defaultSetting.RadialBandwidth;
            circleExtractor.depthOffset = defaultSetting.DepthOffset;
            circleExtractor.depthBandWidth = defaultSetting.DepthBandwidth;
        }
        else
        {
            // Otherwise the user's values go to the extractor unchanged, including the chosen
            // method.
            circleExtractor.desiredExtractionMethod = DesiredExtractionMethod;
            circleExtractor.NoiseFilter = this.NoiseFilter;
            circleExtractor.UseBoundaryPoints = this.UseBoundaryPoints;
            circleExtractor.radialOffset = RadialOffset;
            circleExtractor.radialBandWidth = RadialBandwidth;
            circleExtractor.depthOffset = DepthOffset;
            circleExtractor.depthBandWidth = DepthBandwidth;
        }
    }
}
