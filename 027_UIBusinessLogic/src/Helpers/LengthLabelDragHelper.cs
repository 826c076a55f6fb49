/*
 * Moves a length dimension's label to where the selection ray meets the dimension's plane, with
 * the plane tilted about X by LabelPlaneRotation. The position is stored in that rotated frame's
 * coordinates, so it follows the dimension when the dimension moves.
 * GetDimensionLineOffsetForLabel turns the stored point back into world space to shift the
 * dimension line through the label.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.Geometry;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Helpers;

[Blur("LengthLabelDragHelper", 0)]
public class LengthLabelDragHelper : LabelDragHelper
{
    /// <summary>
    /// Starts Invalid but the public constructor replaces it with the characteristic's initial
    /// label position.
    /// </summary>
    public NVector3 LabelPositionInDimensionFrame { get; set; } = NVector3.Invalid;

    public LengthLabelDragHelper(IFacade facade, Toy toy, int obIdx, DimensionableCharacteristicLength dimLength)
        : base(facade, toy, obIdx)
    {
        LabelPositionInDimensionFrame = dimLength.InitialLabelPositionInDimensionFrame;
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(LabelPositionInDimensionFrame);
        s.Write(LabelPlaneRotation);
    }
    protected LengthLabelDragHelper(BlurSerializer s)
        : base(s)
    {
        // Read order matches Serialize: base index, then position, then rotation.
        LabelPositionInDimensionFrame = s.Read<NVector3>();
        LabelPlaneRotation = s.ReadDouble();
    }

    /// <summary>
    /// Allows end user to rotate the label's plane to move the label up and down.
    /// </summary>
    public double LabelPlaneRotation { get; set; }

    public override void UpdateOffset(NVector3 newEndPos, Ray selRay)
    {
        var length = (DimensionableCharacteristicLength)GetDimensionableCharacteristic(_facade, _toy, _obIdx);
        // True when obIdx converts to DimLinear; this forces the fallback below instead of the
        // plane intersection.
        var angularDimensionBeingTreatedAsLinearDimension = (DimensionableCharacteristicID)Enum.ToObject(typeof(DimensionableCharacteristicID), _obIdx) == DimensionableCharacteristicID.DimLinear;
        LabelPositionInDimensionFrame = GetLabelIntersectionOnDimension(selRay, length, LabelPlaneRotation, angularDimensionBeingTreatedAsLinearDimension);
    }

    public static NVector3 GetLabelIntersectionOnDimension(Ray selRay, DimensionableCharacteristicLength dimLength, double labelPlaneRotation, bool angularDimensionBeingTreatedAsLinearDimension)
    {
        var frame = GetDimensionFrameAdjustedForUserRotation_Internal(dimLength, labelPlaneRotation);
        var plane = new Plane(frame);
        Line line = new Line();
        line.Set(selRay);
        var found = PointFactory.TryToMakePoint(line, plane, out var intPoint, out _, out var cosAngleBetween);
        // Falls back when the ray misses the plane, the flag is set or the ray is nearly parallel
        // (absolute cosine below NearParallelFactor): the first end point of the line
        // LineFactory.MakeLine builds from the dimension line PtA-PtB and the ray is used instead.
        if (!found || angularDimensionBeingTreatedAsLinearDimension || Math.Abs(cosAngleBetween) < DimensionFeatureToy.NearParallelFactor)
        {
            LineFactory.MakeLine(new Line(dimLength.PtA, dimLength.PtB), line, out var ll, out _);
            ll.GetEndPoints(out var closeEnd, out _);
            intPoint = closeEnd;
        }

        // The inverse frame stores the point relative to the rotated frame, matching how
        // GetDimensionLineOffsetForLabel maps it back.
        var res = !frame * intPoint;
        return res;
    }

    public NTransform GetDimensionFrameAdjustedForUserRotation(DimensionableCharacteristicLength dimLength)
    {
        return GetDimensionFrameAdjustedForUserRotation_Internal(dimLength, LabelPlaneRotation);
    }

    /// <summary>
    /// The dimension line PtA-PtB moved sideways to pass through the label; null without a
    /// length dimension or a label position.
    /// </summary>
    public Line GetDimensionLineOffsetForLabel()
    {
        if (GetDimensionableCharacteristic(_facade, _toy, _obIdx) is not DimensionableCharacteristicLength length
            || !LabelPositionInDimensionFrame.IsValid())
            return null;
        var label = GetDimensionFrameAdjustedForUserRotation(length) * LabelPositionInDimensionFrame;
        var dir = length.PtB - length.PtA;
        var lenSq = dir.Dot(dir);
        // Projects the label onto the dimension line and keeps the perpendicular part; e.g. PtA
        // (0,0,0), PtB (10,0,0) and label (4,3,0) give along (4,0,0), offset (0,3,0) and the line
        // (0,3,0) to (10,3,0). When PtA equals PtB, along is zero and both ends land on the label.
        var along = lenSq > 0 ? dir * ((label - length.PtA).Dot(dir) / lenSq) : new NVector3(0, 0, 0);
        var offset = label - length.PtA - along;
        return new Line(length.PtA + offset, length.PtB + offset);
    }

    private static NTransform GetDimensionFrameAdjustedForUserRotation_Internal(DimensionableCharacteristicLength dimLength, double labelPlaneRotation)
    {
        var frame = dimLength.Frame.MakeCopy();
        // The user rotation is added to the frame's existing X rotation, tilting the label plane
        // about the frame's X axis.
        frame.SetRotationComponent(NAngleVector.Component.rX, frame.GetRotation().rX + labelPlaneRotation, true);
        return frame;
    }
}
