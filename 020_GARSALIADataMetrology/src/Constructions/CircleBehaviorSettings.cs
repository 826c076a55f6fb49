/*
 * Holds the user-chosen options for building a circle: planar and radial sub-settings, the fit
 * algorithm, an optional locked radius, and a desired radius and quadrant, on top of the shared
 * geometry construction settings. The default constructor assigns every field and installs
 * circle-specific cloud extraction settings. The copy constructor and SetFromOther fill the same
 * fields through the private Set. Serialize and the BlurSerializer constructor must read and write
 * in one order, and the saved schema number decides which fields older data lacks.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting.Geometry;

namespace GARSALIA.Data.Metrology.Constructions;

/// <summary>
/// Schema 4 is the layout Serialize writes; the deserializing constructor branches on lower saved
/// schemas to fill fields that older data did not store.
/// </summary>
[Blur("CircleBehaviorSettings", schema: 4)]
public class CircleBehaviorSettings : GeometryConstructionBehaviorSettings
{
    public GeometryPlanarSettings Planar;
    public GeometryRadialSettings Radial;
    public bool UseNominalCircleForSinglePointCircleProjectionPlane;

    public bool UseLockedRadius;
    public double LockedRadius;
    public CircleFit.FitType DesiredFitAlgorithm;

    public double DesiredRadius;
    public Quadrant DesiredQuadrant;

    public CircleBehaviorSettings() : base()
    {
        // Installs circle-specific cloud extraction settings, whose own constructor supplies the
        // extraction defaults.
        CloudExtractionSettings = new CircleCloudExtractionSettings();
        Planar = new();
        Radial = new();
        UseNominalCircleForSinglePointCircleProjectionPlane = false;
        this.DesiredFitAlgorithm = CircleFit.FitType.LeastSquares;
        LockedRadius = 1;
        UseLockedRadius = false;
        DesiredRadius = 1;
        DesiredQuadrant = Quadrant.I;
        RejectOutliers = RejectOutlierSetting.Auto;
    }

    public CircleBehaviorSettings(CircleBehaviorSettings other) : base(other)
    {
        this.Set(other);
    }

    protected CircleBehaviorSettings(BlurSerializer s) : base(s)
    {
        // The saved schema decides which of the reads below happen; they must stay in the same
        // order Serialize writes them.
        int schema = s.GetSavedSchema<CircleBehaviorSettings>(this);
        Planar = (GeometryPlanarSettings)s.ReadObject();
        Radial = (GeometryRadialSettings)s.ReadObject();
        // Schema 0 data stored two flags for the max and min uncertainty callouts at this point;
        // they become output settings through SetMakeOutput rather than fields, and Serialize no
        // longer writes them.
        if (schema < 1)
        {
            SetMakeOutput(s.ReadBool(), PrescribedChild.MaxUncertaintyCallout);
            SetMakeOutput(s.ReadBool(), PrescribedChild.MinUncertaintyCallout);
        }

        UseNominalCircleForSinglePointCircleProjectionPlane = s.ReadBool();
        DesiredFitAlgorithm = s.Read<CircleFit.FitType>();
        // Schemas 0 and 1 have no locked radius, so LockedRadius falls back to 1 and
        // UseLockedRadius keeps its field default of false.
        if (schema > 1)
        {
            LockedRadius = s.ReadDouble();
            UseLockedRadius = s.ReadBool();
        }
        else
        {
            LockedRadius = 1;
        }

        // Schema 3 added DesiredRadius and schema 4 added DesiredQuadrant; older data gets the
        // default constructor's values, 1 and quadrant I.
        DesiredRadius = schema < 3 ? 1 : s.ReadDouble();
        DesiredQuadrant = schema < 4 ? Quadrant.I : s.Read<Quadrant>();
    }

    public override void Serialize(BlurSerializer s)
    {
        // Base fields come first, matching the base(s) call that starts the deserializing
        // constructor.
        base.Serialize(s);
        s.Write(Planar);
        s.Write(Radial);
        s.Write(UseNominalCircleForSinglePointCircleProjectionPlane);
        s.Write<CircleFit.FitType>(DesiredFitAlgorithm);
        s.Write(LockedRadius);
        s.Write(UseLockedRadius);
        s.Write(DesiredRadius);
        s.Write<Quadrant>(DesiredQuadrant);
    }

    public override void SetFromOther(ConstructionBehaviorSettings other)
    {
        base.SetFromOther(other);
        // When other is a different construction type, only the shared base settings are taken.
        if (other is not CircleBehaviorSettings otherCircle)
            return;

        Set(otherCircle);
    }

    private void Set(CircleBehaviorSettings other)
    {
        // Planar and Radial go through MakeCopy; the remaining fields are values or enums and are
        // assigned directly.
        Planar = other.Planar.MakeCopy<GeometryPlanarSettings>();
        Radial = other.Radial.MakeCopy<GeometryRadialSettings>();
        UseNominalCircleForSinglePointCircleProjectionPlane = other.UseNominalCircleForSinglePointCircleProjectionPlane;
        DesiredFitAlgorithm = other.DesiredFitAlgorithm;
        LockedRadius = other.LockedRadius;
        UseLockedRadius = other.UseLockedRadius;
        DesiredRadius = other.DesiredRadius;
        DesiredQuadrant = other.DesiredQuadrant;
    }


    /// <summary>
    /// Widens what the base allows: if the base rejects chk, the min and max uncertainty callouts
    /// are still accepted, and any other child stays rejected.
    /// </summary>
    public override bool CanMakeOutput(PrescribedChild chk)
    {
        bool valueInBase = base.CanMakeOutput(chk);

        if (!valueInBase)
        {
            return chk switch
            {
                PrescribedChild.MinUncertaintyCallout or PrescribedChild.MaxUncertaintyCallout => true,
                _ => false,
            };
        }

        return valueInBase;
    }
}
