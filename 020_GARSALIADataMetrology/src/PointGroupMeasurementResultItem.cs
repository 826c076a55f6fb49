/*
 * Result for one reference point in a cycle: its nominal and actual point objects, the offset
 * between them and a list of related toys, with a one-line text summary.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology;

[Blur("PointGroupMeasurementResultItem", 1)]
public class PointGroupMeasurementResultItem : IBlurSerializable
{
    public NVector3 Delta;
    public readonly List<Toy> EntitiesToDelete = new();
    public IPointReducible Nominal;
    public IPointReducible Actual;

    /// <summary>
    /// Null when Nominal is not a Toy.
    /// </summary>
    public string Name => (Nominal as Toy)?.Name;
    public bool IsMeasured => Actual != null;
    public double DeltaLength {
        get
        {
            // An invalid Delta counts as zero length; otherwise the vector length is used, e.g.
            // (3, 4, 0) gives 5.
            if (!Delta.IsValid())
                return 0.0;
            return Delta.Length();
        }
    }

    #region Serialization
    public PointGroupMeasurementResultItem()
        : base()
    {
    }


    public void Serialize(BlurSerializer s)
    {
        s.Write(Nominal);
        s.Write(Actual);
        s.Write(Delta);
        s.WriteObjects(EntitiesToDelete);
    }

    protected PointGroupMeasurementResultItem(BlurSerializer s)
    {
        int schema = s.GetSavedSchema<PointGroupMeasurementResultItem>(this);
        Nominal = s.ReadObject() as IPointReducible;
        Actual = s.ReadObject() as IPointReducible;

        // Schema 0 files store Delta in the legacy vector format.
        if (schema < 1)
            Delta = NVector3.ReadLegacyVector(s);
        else
            Delta = s.Read<NVector3>();

        EntitiesToDelete = s.ReadObjectList<Toy>();
    }
    #endregion


    public override string ToString()
    {
        // Unmeasured items print only the name and status, e.g. "P1, Measured = False".
        string result = $"{Name}, Measured = {IsMeasured}";

        if (IsMeasured)
        {
            result += $", Delta {Delta}, Length {DeltaLength}, shots {EntitiesToDelete?.Count}";
        }

        return result;
    }
}
