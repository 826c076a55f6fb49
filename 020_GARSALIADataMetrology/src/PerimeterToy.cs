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

    #region Sub-shape display

    /// <summary>Tube radius the edges of additive perimeters are drawn with, in building units.</summary>
    public double Radius { get; set; } = 0.5;

    /// <summary>Tube radius for the edges of subtractive perimeters, thinner than the additive ones.</summary>
    public double SubtractiveRadius { get; set; } = 0.25;

    /// <summary>Rings in the rounded tip that closes a tube end.</summary>
    public int SubShapeBetchTipResolution { get; set; } = 3;

    /// <summary>Segments an edge's tube is cut into along the edge.</summary>
    public int SubShapeSlicesAlongMajorDim { get; set; } = 4;

    /// <summary>Vertices around an edge's tube.</summary>
    public int SubShapeSlicesAcrossMajorDim { get; set; } = 12;

    /// <summary>
    /// The colour the user gave the perimeter; empty when none was given, so the edges take their
    /// colours by axis.
    /// </summary>
    public Color IdealOverrideColor => ObjectColor;

    /// <summary>
    /// How the edge from start to end of the perimeter is drawn: the box side it runs towards, a
    /// warning colour when it leaves the perimeter's plane by more than its tube radius, half
    /// opacity for subtractive perimeters, a radius share that keeps an edge shorter than its tube's
    /// diameter from swelling into a ball, and for subtractive perimeters the rings around it.
    /// </summary>
    /// <param name="requester">The drawing that asks; the answer does not depend on it.</param>
    public PerimeterSubShapeInfo GetSubShapeInfo(object requester, Perimeter perimeter, NVector3 start, NVector3 end)
    {
        var isSubtractive = SubtractivePerimeters.Contains(perimeter);
        var radius = isSubtractive ? SubtractiveRadius : Radius;
        var edge = end - start;
        var length = edge.Length();

        var plane = perimeter.OnPlane;
        var normal = plane.GetVec3Component;
        Color? quality = null;
        if (normal.IsValid() && (Math.Abs(normal.Dot(start) + plane.w) > radius || Math.Abs(normal.Dot(end) + plane.w) > radius))
            quality = Color.Red;

        return new PerimeterSubShapeInfo
        {
            MajorAxis = GetBoxSide(edge),
            QualityColor = quality,
            Alpha = isSubtractive ? 128 : 255,
            ViewRatio = radius > 0 ? Math.Min(1, length / (2 * radius)) : 1,
            RingsAlongMinorDims = isSubtractive ? MakeRings(start, edge, length, radius) : null
        };
    }

    /// <summary>The axis the direction has most of, with its sign; a zero direction gives Z.</summary>
    private static NBoxSide GetBoxSide(NVector3 direction)
    {
        double ax = Math.Abs(direction.x), ay = Math.Abs(direction.y), az = Math.Abs(direction.z);
        if (ax > ay && ax > az)
            return direction.x < 0 ? NBoxSide.XNegative : NBoxSide.X;
        if (ay > az)
            return direction.y < 0 ? NBoxSide.YNegative : NBoxSide.Y;
        return direction.z < 0 ? NBoxSide.ZNegative : NBoxSide.Z;
    }

    /// <summary>
    /// Points on circles of the radius around the edge, one circle at each end of every one of the
    /// edge's slices along it.
    /// </summary>
    private BasicShapeData MakeRings(NVector3 start, NVector3 edge, double length, double radius)
    {
        var frame = new NTransform(start, length > 0 ? edge / length : NVector3.ZAxis);
        var along = Math.Max(1, SubShapeSlicesAlongMajorDim);
        var across = Math.Max(3, SubShapeSlicesAcrossMajorDim);
        var points = new List<NVector3>((along + 1) * across);
        for (var k = 0; k <= along; k++)
        {
            var centre = start + frame.GetZAxis() * (length * k / along);
            for (var j = 0; j < across; j++)
            {
                var angle = 2 * Math.PI * j / across;
                points.Add(centre + (frame.GetXAxis() * Math.Cos(angle) + frame.GetYAxis() * Math.Sin(angle)) * radius);
            }
        }

        return new BasicShapeData(NMesh.NewMeshFromData(points, null, null), frame);
    }

    #endregion
}
