/*
 * Turns a drag on an angular dimension label into a fraction along the dimension's arc, kept in
 * CurrentOffset and saved after the base index. UpdateOffset finds the matching angle
 * characteristic, may first resize the radius to follow the pointer and switch a parent feature's
 * quadrant, then converts the drag point into an arc angle. Its local helpers capture newEndPos,
 * so a successful plane test replaces the point used by every later step.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Dimensions;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Helpers;

[Blur("AngleLabelDragHelper", 1)]
public class AngleLabelDragHelper : LabelDragHelper
{
    /// <summary>
    /// Fraction of the arc span where the label sits; UpdateOffset keeps it within 0 to 1, and 0.5
    /// is the midpoint default.
    /// </summary>
    private double _currentOffset = 0.5;

    public AngleLabelDragHelper(IFacade facade, Toy toy, int obIdx)
        : base(facade, toy, obIdx)
    {
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_currentOffset);
    }
    protected AngleLabelDragHelper(BlurSerializer s)
        : base(s)
    {
        var curSchema = s.GetSavedSchema<AngleLabelDragHelper>(this);
        // Schema 0 data holds two further ints after the base fields, the second overwriting
        // _obIdx, and no offset, so the midpoint default is restored.
        if (curSchema < 1)
        {
            s.ReadInt();
            _obIdx = s.ReadInt();
            _currentOffset = 0.5;
            return;
        }

        _currentOffset = s.ReadDouble();
    }

    public double CurrentOffset
    {
        get => _currentOffset;
        set
        {
            if (value == _currentOffset) return;
            _currentOffset = value;
        }
    }

    /// <summary>
    /// Returns null when the view model is not dimensionable, has no dimension list, has no ID
    /// equal to obIdx, or that match is not an angle; dimToyVm is still set whenever the view model
    /// is dimensionable.
    /// </summary>
    private static DimensionableCharacteristicAngle GetAngleDimensionableCharacteristic(IFacade facade, Toy toy, int obIdx, out IDimensionableToyViewModel dimToyVm)
    {
        dimToyVm = null;
        if (toy.GetViewModel(facade) is not IDimensionableToyViewModel dimensionable) return null;
        dimToyVm = dimensionable;
        var dimChars = dimensionable.GetDimensions();
        return dimChars?.FirstOrDefault(d => (int)d.ID == obIdx) as DimensionableCharacteristicAngle;
    }

    public override void UpdateOffset(NVector3 newEndPos, Ray selRay)
    {
        var dimAngle = GetAngleDimensionableCharacteristic(_facade, _toy, _obIdx, out var dimToyVm);
        if (dimAngle == null) return;

        var angDimToyVm = dimToyVm as IOverrideAngleDimensionRadius;

        if (angDimToyVm != null)
        {
            // For a child of an angular feature the radius is measured from the centre of the arc
            // built by FindArcInFirstQuadrant, and only when the feature does not use the opposite
            // angle, that arc has a non-zero span and the ray meets its plane.
            if (_toy is AngularDimensionToy angDim && angDim.IsChildOfAngularDimensionFeatureToy(out var parentFeature))
            {
                var arcInFirstQuadrant = FindArcInFirstQuadrant(angDim, parentFeature);
                if (!parentFeature.UseOppositeAngle && arcInFirstQuadrant != null && !arcInFirstQuadrant.SpanDeg.IsZeroWithinTolerance() && IsNotParallel(new Plane(arcInFirstQuadrant.Frame)))
                {
                    var currentQuadrant = AngularDimensionFeatureToy.TryToFindQuadrant(arcInFirstQuadrant, newEndPos, out var mquadrant);
                    // A quadrant change is written to the parent and marked dirty only when it
                    // differs, so repeated drags inside one quadrant trigger no recompute or
                    // sweep.
                    if (currentQuadrant && mquadrant != parentFeature.Quadrant)
                    {
                        parentFeature.Quadrant = mquadrant;
                        _facade.Building.ComputeEngine.MarkDirty(parentFeature);
                        _facade.RequestSweep();
                    }
                    OverrideRadius(arcInFirstQuadrant.GetOrigin());
                }
            }
            else
            {
                var guide = dimAngle.Frame.GetTranslation();
                if (IsNotParallel(new Plane(dimAngle.Frame)))
                    OverrideRadius(guide);
            }
        }

        var arc = new Arc { Radius = dimAngle.Radius };
        arc.Frame = dimAngle.Frame;
        arc.SpanDeg = dimAngle.EndAngle;
        // The inverse frame puts the point in arc coordinates, so atan2 gives its angle from the
        // arc's X axis in degrees; e.g. a point at (1, 1) gives 45, which on a 90 degree span
        // makes the offset 0.5.
        var vecInPlaneCoords = !arc.Frame * newEndPos;
        var angle = Math.Atan2(vecInPlaneCoords.y, vecInPlaneCoords.x) / (1 * Math.PI / 180);
        angle = angle.UnwrapAngle360();
        // With a zero span the previous offset is kept rather than dividing by zero.
        if (!arc.SpanDeg.IsZeroWithinTolerance())
            CurrentOffset = angle / arc.SpanDeg;

        // Outside the arc the label snaps to the nearer end; e.g. span 90 and angle 120 give
        // offset 1.33, and the far-side distance of 30 is less than the near-side distance from
        // the zero edge, so the offset becomes 1.
        if (CurrentOffset is < 0 or > 1)
        {
            var farSideDist = Math.Abs(angle - arc.SpanDeg);
            var nearSideDist = Math.Abs(angle.UnwrapAngle180());
            if (farSideDist < nearSideDist)
            {
                CurrentOffset = 1;
                return;
            }
            CurrentOffset = 0;
        }

        // Rejects the plane when the ray has no intersection with it or the absolute cosine is not
        // above NearParallelFactor; on success newEndPos becomes the intersection point.
        bool IsNotParallel(Plane plane)
        {
            Line line = new Line();
            line.Set(selRay);
            var res = PointFactory.TryToMakePoint(line, plane, out var intPoint, out _, out var cosAngleBetween) && Math.Abs(cosAngleBetween) > DimensionFeatureToy.NearParallelFactor;
            if (res) newEndPos = intPoint;
            return res;
        }

        void OverrideRadius(NVector3 arcOrigin)
        {
            // The drag point's distance from the arc centre becomes both the characteristic's
            // radius and the view model's override radius.
            var distance = arcOrigin.Distance(ref newEndPos);
            dimAngle.Radius = distance;
            angDimToyVm.OverrideDefaultRadius = true;
            angDimToyVm.DimensionRadius = distance;
        }
    }

    private static Arc FindArcInFirstQuadrant(AngularDimensionToy angDim, AngularDimensionFeatureToy parentFeature)
    {
        // find arc in first quadrant for this angular dim
        if (parentFeature.Quadrant == 0) return angDim.Nominal ?? angDim.Actual;
        (var primary, var secondary, _) = parentFeature.GetToysToDimension(parentFeature.GetInputBucket());
        byte start = 0;
        if (parentFeature.TryToCreateDimension(primary, out DimensionArc arcDim, start, out _))
            return arcDim;
        if (parentFeature.TryToCreateDimension(secondary, out arcDim, start, out _))
            return arcDim;
        return null;
    }
}
