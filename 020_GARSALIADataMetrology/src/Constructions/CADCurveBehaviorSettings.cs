/*
 * Settings for the curve behavior that add an edge filter distance, 0.05 by default, to the base
 * construction settings. The value is copied, serialized after the base data, and taken over by
 * SetFromOther only from other curve settings. CanMakeOutput is false for every child.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Constructions;

[Blur("CADCurveBehaviorSettings")]
public class CADCurveBehaviorSettings : GeometryConstructionBehaviorSettings
{
    public double EdgeFilterDistance;

    public CADCurveBehaviorSettings()
    {
        EdgeFilterDistance = 0.05;
    }

    public CADCurveBehaviorSettings(CADCurveBehaviorSettings other): base(other)
    {
        this.EdgeFilterDistance = other.EdgeFilterDistance;
    }

    protected CADCurveBehaviorSettings(BlurSerializer s) : base(s)
    {
        // Read after the base data, in the same order Serialize writes it.
        EdgeFilterDistance = s.ReadDouble();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(EdgeFilterDistance);
    }

    public override void SetFromOther(ConstructionBehaviorSettings other)
    {
        base.SetFromOther(other);
        // For any other settings type, only the base settings are copied.
        if (other is CADCurveBehaviorSettings castOther)
        {
            Set(castOther);
        }
    }

    private void Set(CADCurveBehaviorSettings other)
    {
        EdgeFilterDistance = other.EdgeFilterDistance;
    }

    public override bool CanMakeOutput(PrescribedChild chk)
    {
        return false;
    }
}
