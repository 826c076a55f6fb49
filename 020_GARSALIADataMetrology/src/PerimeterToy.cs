#region

using GARSALIA.Core;
using System.Drawing;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;

#endregion

namespace GARSALIA.Data.Metrology;

/// <summary>
/// Created by the Perimeter Feature
/// </summary>
[Blur("PerimeterToy", 1)]
public class PerimeterToy : MetrologyBuildingToy, IDirtManagement, IObjectColor, ICanBeComputableOutput
{
    public PerimeterToy()
    {
        AdditivePerimeters = new List<Perimeter>();
        SubtractivePerimeters = new List<Perimeter>();
        Valid = false;
        Dirty = true;
    }

    protected PerimeterToy(BlurSerializer s)
        : base(s)
    {
        // Before schema 1 the file held a single perimeter. It is loaded as the only additive
        // perimeter, and the subtractive list is left empty.
        var savedVersion = s.GetSavedSchema(typeof(PerimeterToy));
        //start perimeters **
        if (savedVersion < 1)
        {
            // we now have additive/subtractive perimeters.  if previously had a single perimeter, it goes to additive.
            var perim = (Perimeter)s.ReadObject()!;
            AdditivePerimeters = [perim];
            SubtractivePerimeters = [];
        }
        else
        {
            AdditivePerimeters = s.ReadObjectList<Perimeter>();
            SubtractivePerimeters = s.ReadObjectList<Perimeter>();
        }
        //end perimeters/

        ObjectColor = s.ReadColor();
        // Valid, Dirty and MyComputable exist only from schema 1 on. Older files keep the
        // constructor's defaults for them.
        if (savedVersion >= 1)
        {
            Valid = s.ReadBool();
            Dirty = s.ReadBool();
            MyComputable = (IComputable?)s.ReadObject();
        }
    }
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.WriteObjects(AdditivePerimeters);
        s.WriteObjects(SubtractivePerimeters);
        s.Write(ObjectColor);
        s.Write(Valid);
        s.Write(Dirty);
        s.Write((object?)MyComputable);
    }

    public void Clear()
    {
        AdditivePerimeters.Clear();
        SubtractivePerimeters.Clear();
    }

    /// <summary>
    /// The additive list doubles as the lock object. It is read-only and never replaced, so every
    /// caller locks on the same instance.
    /// </summary>
    public object GetLockObject()
    {
        return AdditivePerimeters;
    }
    public bool Dirty { get; set; }
    public bool Valid { get; set; }
    public IComputable? MyComputable { get; set; }

    public List<Perimeter> AdditivePerimeters { get; }
    public List<Perimeter> SubtractivePerimeters { get; }

    public Color ObjectColor { get; set; }
}
