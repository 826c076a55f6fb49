/*
 * Base for dimension toys, holding a color, the computable that produces the dimension, a
 * dimension normal, and valid and dirty flags, all of which round-trip through the Blur
 * serializer. The deserializing constructor reads the schema 6 layout and skips or converts fields
 * for older schemas.
 */
using System.Drawing;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;

#pragma warning disable CS0618 // Type or member is obsolete

namespace GARSALIA.Data.Metrology.Dimensions;

[Blur("DimensionToy", 6)]
public abstract class DimensionToy : MetrologyBuildingToy, ICalloutTarget, ICanBeComputableOutput, IObjectColor, IDirtManagement
{
    protected DimensionToy() : base()
    { }
    protected DimensionToy(DimensionToy source) : base(source)
    {
        this.ObjectColor = source.ObjectColor;
    }

    protected DimensionToy(BlurSerializer s) : base(s)
    {
        int schema = s.GetSavedSchema<DimensionToy>(this);

        ObjectColor = s.ReadColor();
        MyComputable = (IComputable?)s.ReadObject();

        // Schema 0 stored no normal; schemas 1 and 2 stored it in the legacy vector format, which
        // ReadLegacyVector converts.
        if (schema > 0)
        {
            if (schema < 3)
                DimensionNormal = NVector3.ReadLegacyVector(s);
            else
                DimensionNormal = s.Read<NVector3>();
        }

        if (schema > 1)
        {
            Valid = s.ReadBool();
        }

        // Only schema 4 stored a DimensionComponent here; it is read and discarded to keep the
        // following reads aligned.
        if (schema == 4)
        {
            s.Read<DimensionComponent>();
        }

        // Before schema 6, Dirty keeps its default of false; schema 5 data has no extra field here
        // beyond dropping the schema 4 component.
        if (schema >= 6)
        {
            Dirty = s.ReadBool();
        }
    }

    /// <summary>
    /// Always writes the schema 6 layout, in the order the constructor reads it.
    /// </summary>
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(ObjectColor);
        s.Write(this.MyComputable);
        s.Write(DimensionNormal);
        s.Write(Valid);
        s.Write(Dirty);
    }

    public bool Dirty { get; set; }

    public bool Valid { get; set; }

    public IComputable? MyComputable { get; set; }

    public Color ObjectColor
    {
        get; set;
    }

    public NVector3 DimensionNormal
    {
        get; set;
    }

    public override bool CanBeDuplicatedByUser => false;
}
