/*
 * Projects a caller's point onto an ellipse, slot, cone or torus by rebuilding the shape as a
 * PrizMetrik geometry object and calling its Project method. Each method takes the same path. It
 * reads the center and axes from the shape's Frame and converts lengths (and the cone angle) from
 * the caller's units into the inch-and-degree profile PrizMetrik expects. It then projects,
 * converts the point back and normalizes the returned normal. For the two planar shapes the result
 * is pressed onto the shape's own plane, and for all four the normal is flipped when the shape
 * uses inward positive normals.
 */
using GARSALIA.Core;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using PM = PrizMetrik;


namespace GARSALIA.Fitting.Geometry.PrizMetrik;

/// <summary>
/// Provides Distance calculations between Fitting Primitive Types.
/// </summary>
internal class PrizMetrikGeomMathProvider : IGeometryMathProvider
{
    #region Fields 

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PrizMetrikGeomMathProvider");
    /// <summary>
    /// Shared fallback used whenever a caller passes a null units profile; all four methods read
    /// it, so changing its defaults changes how every such call interprets its numbers.
    /// </summary>
    private static readonly UnitsProfile DefaultUnitsProfile = new UnitsProfile();
    /// <summary>
    /// Target units for every conversion: PrizMetrikUnitsProfile sets inches and degrees. Values go
    /// into PrizMetrik in these units and results are converted out of them back into the caller's
    /// units.
    /// </summary>
    private readonly PrizMetrikUnitsProfile _prizUnitsProfile = new PrizMetrikUnitsProfile();

    #endregion Fields 

    #region Methods 

    private void Log(string s)
    {
        DevFlags.Check(DevFlags.Flags.PrizMetrikMathProvider_JustDoItLogACopyPasteThisNextStep2);
    }

    #endregion Methods 

    #region IGeometryMathProvider Interface Methods

    /// <inheritdoc/>
    public bool ProjectPointToEllipse(Ellipse ellipse, NVector3 ptIn, UnitsProfile unitsProfile, out NVector3 projPt, out NVector3 projNormal)
    {
        // Both outputs start as NVector3.Invalid so that a false return leaves them Invalid; only
        // the success path overwrites them.
        projNormal = NVector3.Invalid;
        projPt = NVector3.Invalid;
        if (unitsProfile == null) { unitsProfile = DefaultUnitsProfile; }

        Log("//********************************************************************************");
        Log("//********************************************************** ProjectPointToEllipse");
        Log("//********************************************************************************");

        Log($"// INPUTS: ({unitsProfile})");
        Log($"//    ellipse = {ellipse}");
        Log($"//    ptIn = {ptIn}");
        Log($"//    (will convert to {_prizUnitsProfile}");

        // The frame translation gives the center, its Z axis the plane normal and its X axis the
        // major-axis direction; the directions carry no units, so only the center is converted.
        NVector3 center = ellipse.Frame.GetTranslation();
        NVector3 centerPrizUnits = center.Convert(unitsProfile.LengthUnits, _prizUnitsProfile.LengthUnits);
        NVector3 normalDirection = ellipse.Frame.GetZAxis();
        NVector3 majorAxisDirection = ellipse.Frame.GetXAxis();

        // MajorAxis and MinorAxis are doubled before conversion, so they are treated as
        // half-lengths while XYZIJK receives full axis lengths. Example with caller units in
        // millimeters: MajorAxis 25.4 becomes 50.8 mm, then 2 inches.
        double majorAxisLength = UnitOfLength.Convert(ellipse.MajorAxis * 2, unitsProfile, _prizUnitsProfile);
        double minorAxisLength = UnitOfLength.Convert(ellipse.MinorAxis * 2, unitsProfile, _prizUnitsProfile);

        PM.Geometry.GeoEllipse prizEllipse = new PM.Geometry.GeoEllipse();
        prizEllipse.XYZIJK(
            centerPrizUnits.x, centerPrizUnits.y, centerPrizUnits.z,
            normalDirection.x, normalDirection.y, normalDirection.z,
            majorAxisDirection.x, majorAxisDirection.y, majorAxisDirection.z,
            majorAxisLength,
            minorAxisLength);

        // These lines format text that mirrors the PrizMetrik calls just made, with their actual
        // numeric arguments.
        Log("var prizEllipse = new GeoEllipse();");
        Log($"prizEllipse.XYZIJK(");
        Log($"    {centerPrizUnits.x}, {centerPrizUnits.y}, {centerPrizUnits.z},");
        Log($"    {normalDirection.x}, {normalDirection.y}, {normalDirection.z},");
        Log($"    {majorAxisDirection.x}, {majorAxisDirection.y}, {majorAxisDirection.z},");
        Log($"    {majorAxisLength},");
        Log($"    {minorAxisLength}");
        Log($");");

        // The input point goes through the same length conversion as the center, so point and
        // shape share inch units before projecting.
        PM.Geometry.GeoPoint ptInPrizUnits = ptIn.Convert(unitsProfile.LengthUnits, _prizUnitsProfile.LengthUnits).GetGeoPoint();

        Log($"var prizPtIn = new GeoPoint({ptInPrizUnits.X},{ptInPrizUnits.Y},{ptInPrizUnits.Z});");

        // Project fills this vector with the surface normal at the projected point and returns the
        // point itself, or null when it cannot project.
        PM.Geometry.GeoUnitVector projNormal9 = new PM.Geometry.GeoUnitVector();
        PM.Geometry.GeoPoint pt = prizEllipse.Project(ptInPrizUnits, projNormal9);

        Log("var prizProjNorm = new GeoUnitVector();");
        Log("var prizProjPt = prizEllipse.Project(prizPtIn, prizProjNorm);");
        
        // A null point is the only failure signal checked; the method returns false with both
        // outputs still Invalid.
        if (pt == null)
        {
            Log("// project failed, prizProjPt == null");
            return false;
        }

        Log($"// prizProjPt = {pt.X},{pt.Y},{pt.Z} projProjNorm = {projNormal9.I},{projNormal9.J},{projNormal9.K}");

        projPt = new NVector3(pt.X, pt.Y, pt.Z);
        // The point comes back in inches and is converted to the caller's length units; the normal
        // is only renormalized, since a direction needs no unit change.
        projPt = projPt.Convert(_prizUnitsProfile.LengthUnits, unitsProfile.LengthUnits);

        projNormal = new NVector3(projNormal9.I, projNormal9.J, projNormal9.K);
        projNormal = projNormal.Normalize();

        Log($"// (results in caller units) projPt = {projPt} projNormal = {projNormal}");

        // feature is planar, need to make sure point is lying in plane of the feature

        NTransform t = ellipse.Frame;
        // The inverse transform maps the point into the ellipse frame, its local Z is zeroed, and
        // the frame maps it back, so the result lies exactly on the ellipse plane. Example: local
        // (3, 4, 0.002) becomes (3, 4, 0) before returning to world coordinates.
        NVector3 ptInFeatureCSys = !t * projPt;
        ptInFeatureCSys = ptInFeatureCSys.ZeroZComponent();
        projPt = t * ptInFeatureCSys;

        Log($"// dropped point to plane of feature, projPt = {projPt}");

        // Reversal comes after the flattening and changes only the normal, so the returned point
        // is the same either way.
        if (ellipse.InwardPositiveNormals)
        {
            projNormal = projNormal.Reverse();

            Log($"// inward positive normals, reversing normal direction, projNormal = {projNormal}");
        }

        return true;
    }

    /// <inheritdoc/>
    public bool ProjectPointToSlot(Slot slot, NVector3 ptIn, UnitsProfile unitsProfile, out NVector3 projPt, out NVector3 projNormal)
    {
        projNormal = NVector3.Invalid;
        projPt = NVector3.Invalid;

        if (unitsProfile == null) { unitsProfile = DefaultUnitsProfile; }

        Log("//********************************************************************************");
        Log("//************************************************************* ProjectPointToSlot");
        Log("//********************************************************************************");

        Log($"// INPUTS: ({unitsProfile})");
        Log($"//    slot = {slot}");
        Log($"//    ptIn = {ptIn}");
        Log($"//    (will convert to {_prizUnitsProfile}");

        PM.Geometry.GeoClosedSlot.GdtClosedSlotType slotType;

        // Only Square maps to RECTANGULAR; every other TypeOfSlot value is built as OBROUND.
        if (slot.SlotType == Slot.TypeOfSlot.Square)
        {
            slotType = PM.Geometry.GeoClosedSlot.GdtClosedSlotType.RECTANGULAR;
        }
        else
        {
            slotType = PM.Geometry.GeoClosedSlot.GdtClosedSlotType.OBROUND;
        }

        NVector3 center = slot.Frame.GetTranslation();
        // As for the ellipse, the frame translation is the center and its Z axis the normal; the X
        // axis gives the direction along the slot's length.
        NVector3 centerPrizUnits = center.Convert(unitsProfile.LengthUnits, _prizUnitsProfile.LengthUnits);
        NVector3 normal = slot.Frame.GetZAxis();
        NVector3 lengthAxis = slot.Frame.GetXAxis();
        // Unlike the ellipse axes, Length and Width are passed without doubling, only converted
        // from caller units to inches.
        double length = UnitOfLength.Convert(slot.Length, unitsProfile, _prizUnitsProfile);
        double width = UnitOfLength.Convert(slot.Width, unitsProfile, _prizUnitsProfile);

        PM.Geometry.GeoClosedSlot prizSlot = new PM.Geometry.GeoClosedSlot();

       
        prizSlot.XYZIJK(

            slotType,
            centerPrizUnits.x,
            centerPrizUnits.y,
            centerPrizUnits.z,
            normal.x,
            normal.y,
            normal.z,
            lengthAxis.x,
            lengthAxis.y,
            lengthAxis.z,
            length,
            width
        );

        Log("var prizSlot = new GeoClosedSlot();");
        Log("prizSlot.XYZIJK(");
        Log($"    {slotType},");
        Log($"    {centerPrizUnits.x}, {centerPrizUnits.y}, {centerPrizUnits.z},");
        Log($"    {normal.x}, {normal.y}, {normal.z},");
        Log($"    {lengthAxis.x}, {lengthAxis.y}, {lengthAxis.z},");
        Log($"    {length},");
        Log($"    {width}");
        Log($");");

        PM.Geometry.GeoPoint ptInPrizUnits = ptIn.Convert(unitsProfile.LengthUnits, _prizUnitsProfile.LengthUnits).GetGeoPoint();

        Log($"var prizPtIn = new GeoPoint({ptInPrizUnits.X},{ptInPrizUnits.Y},{ptInPrizUnits.Z});");

        PM.Geometry.GeoUnitVector projNormal9 = new PM.Geometry.GeoUnitVector();
        PM.Geometry.GeoPoint pt = prizSlot.Project(ptInPrizUnits, projNormal9);

        Log("var prizProjNorm = new GeoUnitVector();");
        Log("var prizProjPt = prizSlot.Project(prizPtIn, prizProjNorm);");

        if (pt == null)
        {
            Log("// project failed, prizProjPt == null");

            return false;
        }

        Log($"// prizProjPt = {pt.X},{pt.Y},{pt.Z} projProjNorm = {projNormal9.I},{projNormal9.J},{projNormal9.K}");


        projPt = new NVector3(pt.X, pt.Y, pt.Z);
        projPt = projPt.Convert(_prizUnitsProfile.LengthUnits, unitsProfile.LengthUnits);

        projNormal = new NVector3(projNormal9.I, projNormal9.J, projNormal9.K);
        projNormal = projNormal.Normalize();

        Log($"// (results in caller units) projPt = {projPt} projNormal = {projNormal}");

        // feature is planar, need to make sure point is lying in plane of the feature

        NTransform t = slot.Frame;
        // Same plane flattening as for the ellipse, using the slot frame, whose Z axis is the
        // normal passed to XYZIJK.
        NVector3 ptInFeatureCSys = !t * projPt;
        ptInFeatureCSys = ptInFeatureCSys.ZeroZComponent();
        projPt = t * ptInFeatureCSys;

        Log($"// dropped point to plane of feature, projPt = {projPt}");

        // The flip applies to the normal only, after the point has been placed on the slot plane.
        if (slot.InwardPositiveNormals)
        {
            projNormal = projNormal.Reverse();

            Log($"// inward positive normals, reversing normal direction, projNormal = {projNormal}");
        }

        return true;
    }

    /// <inheritdoc/>
    public bool ProjectPointToCone(Cone cone, NVector3 ptIn, UnitsProfile unitsProfile, out NVector3 projPt, out NVector3 projNormal)
    {
        projNormal = NVector3.Invalid;
        projPt = NVector3.Invalid;
        if (unitsProfile == null) { unitsProfile = DefaultUnitsProfile; }

        Log("//********************************************************************************");
        Log("//************************************************************* ProjectPointToCone");
        Log("//********************************************************************************");

        Log($"// INPUTS: ({unitsProfile})");
        Log($"//    cone = {cone}");
        Log($"//    ptIn = {ptIn}");
        Log($"//    (will convert to {_prizUnitsProfile}");

        // The cone is described only by its frame origin, its frame Z axis as the cone axis, and
        // the included angle; the frame X axis is not read.
        NVector3 center = cone.Frame.GetTranslation();
        NVector3 centerPrizUnits = center.Convert(unitsProfile.LengthUnits, _prizUnitsProfile.LengthUnits);
        NVector3 axisDirection = cone.Frame.GetZAxis();

        // The angle goes through UnitOfAngle rather than UnitOfLength, into degrees; for example a
        // caller angle of pi/3 radians reaches XYZIJKA as 60.
        double angle = UnitOfAngle.Convert(cone.IncludedAngle, unitsProfile, _prizUnitsProfile);

        PM.Geometry.GeoCone prizCone = new PM.Geometry.GeoCone();
        prizCone.XYZIJKA(
            centerPrizUnits.x, centerPrizUnits.y, centerPrizUnits.z,
            axisDirection.x, axisDirection.y, axisDirection.z,
            angle);

        Log("var prizCone = new GeoCone();");
        Log($"prizCone.XYZIJKA(");
        Log($"    {centerPrizUnits.x}, {centerPrizUnits.y}, {centerPrizUnits.z},");
        Log($"    {axisDirection.x}, {axisDirection.y}, {axisDirection.z},");
        Log($"    {angle}");
        Log($");");

        PM.Geometry.GeoPoint ptInPrizUnits = ptIn.Convert(unitsProfile.LengthUnits, _prizUnitsProfile.LengthUnits).GetGeoPoint();

        Log($"var prizPtIn = new GeoPoint({ptInPrizUnits.X},{ptInPrizUnits.Y},{ptInPrizUnits.Z});");

        PM.Geometry.GeoUnitVector projNormal9 = new PM.Geometry.GeoUnitVector();
        PM.Geometry.GeoPoint pt = prizCone.Project(ptInPrizUnits, projNormal9);

        Log("var prizProjNorm = new GeoUnitVector();");
        Log("var prizProjPt = prizEllipse.Project(prizPtIn, prizProjNorm);");
        
        if (pt == null)
        {
            Log("// project failed, prizProjPt == null");
            return false;
        }

        Log($"// prizProjPt = {pt.X},{pt.Y},{pt.Z} projProjNorm = {projNormal9.I},{projNormal9.J},{projNormal9.K}");


        // No plane flattening follows for the cone, since its surface is not planar; the point is
        // used as PrizMetrik returned it apart from the unit conversion.
        projPt = new NVector3(pt.X, pt.Y, pt.Z);
        projPt = projPt.Convert(_prizUnitsProfile.LengthUnits, unitsProfile.LengthUnits);

        projNormal = new NVector3(projNormal9.I, projNormal9.J, projNormal9.K);
        projNormal = projNormal.Normalize();

        Log($"// (results in caller units) projPt = {projPt} projNormal = {projNormal}");

        // Flipping here also changes only the normal; the point is already final.
        if (cone.InwardPositiveNormals)
        {
            projNormal = projNormal.Reverse();

            Log($"// inward positive normals, reversing normal direction, projNormal = {projNormal}");
        }

        return true;
    }

    /// <inheritdoc/>
    public bool ProjectPointToTorus(Torus torus, NVector3 ptIn, UnitsProfile unitsProfile, out NVector3 projPt, out NVector3 projNormal)
    {
        projNormal = NVector3.Invalid;
        projPt = NVector3.Invalid;
        if (unitsProfile == null) { unitsProfile = DefaultUnitsProfile; }

        Log("//********************************************************************************");
        Log("//************************************************************* ProjectPointToCone");
        Log("//********************************************************************************");

        Log($"// INPUTS: ({unitsProfile})");
        Log($"//    torus = {torus}");
        Log($"//    ptIn = {ptIn}");
        Log($"//    (will convert to {_prizUnitsProfile}");

        NVector3 center = torus.Frame.GetTranslation();
        NVector3 centerPrizUnits = center.Convert(unitsProfile.LengthUnits, _prizUnitsProfile.LengthUnits);
        // The frame Z axis is the torus axis; as with the cone, the frame X axis plays no part.
        NVector3 axisDirection = torus.Frame.GetZAxis();

        // Both radii are passed as they stand after conversion to inches; unlike the ellipse axes
        // they are not doubled.
        double majorRadius = UnitOfLength.Convert(torus.MajorRadius, unitsProfile, _prizUnitsProfile);
        double minorRadius = UnitOfLength.Convert(torus.MinorRadius, unitsProfile, _prizUnitsProfile);

        PM.Geometry.GeoTorus prizTorus = new PM.Geometry.GeoTorus();
        prizTorus.XYZIJK(
            centerPrizUnits.x, centerPrizUnits.y, centerPrizUnits.z,
            axisDirection.x, axisDirection.y, axisDirection.z,
            majorRadius, minorRadius);

        Log("var prizTorus = new GeoTorus();");
        Log($"prizTorus.XYZIJK(");
        Log($"    {centerPrizUnits.x}, {centerPrizUnits.y}, {centerPrizUnits.z},");
        Log($"    {axisDirection.x}, {axisDirection.y}, {axisDirection.z},");
        Log($"    {majorRadius}, {minorRadius}");
        Log($");");

        PM.Geometry.GeoPoint ptInPrizUnits = ptIn.Convert(unitsProfile.LengthUnits, _prizUnitsProfile.LengthUnits).GetGeoPoint();

        Log($"var prizPtIn = new GeoPoint({ptInPrizUnits.X},{ptInPrizUnits.Y},{ptInPrizUnits.Z});");

        PM.Geometry.GeoUnitVector projNormal9 = new PM.Geometry.GeoUnitVector();
        PM.Geometry.GeoPoint pt = prizTorus.Project(ptInPrizUnits, projNormal9);

        Log("var prizProjNorm = new GeoUnitVector();");
        Log("var prizProjPt = prizEllipse.Project(prizPtIn, prizProjNorm);");
        
        if (pt == null)
        {
            Log("// project failed, prizProjPt == null");
            return false;
        }

        Log($"// prizProjPt = {pt.X},{pt.Y},{pt.Z} projProjNorm = {projNormal9.I},{projNormal9.J},{projNormal9.K}");

        // As with the cone, the torus result gets no flattening; it is only converted back to
        // caller units and its normal renormalized.
        projPt = new NVector3(pt.X, pt.Y, pt.Z);
        projPt = projPt.Convert(_prizUnitsProfile.LengthUnits, unitsProfile.LengthUnits);

        projNormal = new NVector3(projNormal9.I, projNormal9.J, projNormal9.K);
        projNormal = projNormal.Normalize();

        Log($"// (results in caller units) projPt = {projPt} projNormal = {projNormal}");

        // The last step, as in the other three methods, reverses the normal for shapes whose
        // positive normals point inward.
        if (torus.InwardPositiveNormals)
        {
            projNormal = projNormal.Reverse();

            Log($"// inward positive normals, reversing normal direction, projNormal = {projNormal}");
        }

        return true;
    }

    #endregion IGeometryMathProvider Interface Methods
}
