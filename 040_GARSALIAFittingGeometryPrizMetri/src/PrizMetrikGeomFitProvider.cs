/*
 * Fits planes, cylinders, circles, ellipses, slots, cones and tori to probe points using the
 * PrizMetrik shapes. Each Do method runs the same steps. Prepare converts the points into library
 * units. The shape's frame and sizes are then seeded from the nominal or from the points. The
 * library runs its fit, after which Offset moves the surface by the Extreme shift for the fit
 * method plus the Comp probe compensation. Last, the result is built in the caller's units through
 * ToFrame and FromPriz. The only state shared between calls is the two read-only unit profiles.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Factorization;
using PM = PrizMetrik.Geometry;

namespace GARSALIA.Fitting.Geometry.PrizMetrik;

/// <summary>
/// Fits features to points with the PrizMetrik geometry library. Points go to the library in its
/// units (<see cref="PrizMetrikUnitsProfile"/>) and the results come back in the caller's. The
/// nominal, when given, seeds the fit and sets the normal sense; the probe offsets and the fit
/// method then move the least-squares surface along its normal.
/// </summary>
internal class PrizMetrikGeomFitProvider : IGeomFitProvider
{
    /// <summary>
    /// Used by Prepare to warn when too few valid points remain.
    /// </summary>
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PrizMetrikGeomFitProvider");
    /// <summary>
    /// Stands in when a caller passes a null units profile, so every later conversion has a profile
    /// to use.
    /// </summary>
    private static readonly UnitsProfile DefaultUnitsProfile = new UnitsProfile();
    /// <summary>
    /// The library's own units; every ToPriz, FromPriz and point conversion goes through it.
    /// </summary>
    private readonly PrizMetrikUnitsProfile _prizUnitsProfile = new PrizMetrikUnitsProfile();

    #region IGeomFitProvider

    public bool DoPlaneFit(Plane nominalPlane, List<FitPoint> pointsToFit, PlaneFitMethod planeFitMethod, UnitsProfile unitsProfile,
        bool lockPlaneOrientation, out Plane actualPlane)
    {
        // Set first so that every false return leaves the out value null.
        actualPlane = null;
        if (!Prepare(pointsToFit, 3, ref unitsProfile, out var pts))
            return false;
        var plane = new PM.GeoPlane();
        SetSeed(plane, nominalPlane?.Frame, pts, unitsProfile);
        // The orientation is held only when it is locked and a nominal exists to hold it to;
        // otherwise the plane is fitted freely.
        if (!(lockPlaneOrientation && nominalPlane != null ? plane.Fit(pts, true, true) : plane.FitPlane(pts)))
            return false;
        // Only the high-point methods shift the plane to its highest deviation; every other method
        // keeps the least-squares position before compensation.
        bool high = planeFitMethod is PlaneFitMethod.HighPoint or PlaneFitMethod.LeastSquaresHighPoint or PlaneFitMethod.MinimumSeparationHighPoint;
        // Comp is asked with inward false, so the probe radius is subtracted. For example, a mean
        // offset of 2 with a highest deviation of 0.05 gives Offset(0.05 - 2) = -1.95 for a
        // high-point method.
        plane.Offset(Extreme(plane, pts, high ? 1 : 0) + Comp(pointsToFit, false, p => p.offset, unitsProfile));
        actualPlane = new Plane(ToFrame(plane, unitsProfile));
        return true;
    }

    public bool DoCylinderFit(Cylinder nominalCylinder, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit,
        CylinderFitMethod cylinderFitMethod, UnitsProfile unitsProfile, bool lockCylinderRadius, bool lockCylinderOrientation,
        out Cylinder actualCylinder)
    {
        actualCylinder = null;
        // A locked radius leaves one fewer unknown, so 4 points are enough instead of 5. The
        // nominal is required because it gives the frame and the radius seed.
        if (!Prepare(pointsToFit, lockCylinderRadius ? 4 : 5, ref unitsProfile, out var pts) || nominalCylinder == null)
            return false;
        bool inward = inwardPositiveNormalsOverride ?? nominalCylinder.InwardPositiveNormals;
        var cyl = new PM.GeoCylinder();
        SetSeed(cyl, nominalCylinder.Frame, pts, unitsProfile);
        // A locked radius is the material's: the probe centres lie on a radius moved by the offset.
        double comp = Comp(pointsToFit, inward, p => p.offset, unitsProfile);
        // With a locked radius, the fixed diameter is the nominal less the compensation, so it
        // fits the probe centres. For example, a nominal radius 10 on a hole (comp +1) seeds a
        // diameter of 2 * (10 - 1) = 18.
        cyl.Diameter = 2 * (ToPriz(nominalCylinder.Radius, unitsProfile) - (lockCylinderRadius ? comp : 0));
        if (!cyl.Fit(pts, lockCylinderRadius, lockCylinderOrientation))
            return false;
        // The locked fit already sits on the centre surface, so only the compensation is added
        // back: 9 + 1 restores the radius to 10.
        cyl.Offset((lockCylinderRadius ? 0 : Extreme(cyl, pts, ExtremeSide(cylinderFitMethod.ToString(), inward))) + comp);
        var frame = ToFrame(cyl, unitsProfile);
        // Each point's height along the fitted axis, found through the inverse frame; the lowest
        // and highest heights bound the finite cylinder.
        var z = pointsToFit.Select(p => (!frame * p.pt).z).ToList();
        actualCylinder = new Cylinder { InwardPositiveNormals = inward, Radius = FromPriz(cyl.Diameter / 2, unitsProfile) };
        actualCylinder.SetEndPoints(frame * new NVector3(0, 0, z.Min()), frame * new NVector3(0, 0, z.Max()));
        return actualCylinder.Radius > 0;
    }

    public bool DoCircleFit(Circle nominalCircle, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit,
        CircleFitMethod circleFitMethod, UnitsProfile unitsProfile, bool lockCircleRadius, out Circle actualCircle)
    {
        actualCircle = null;
        if (!Prepare(pointsToFit, 3, ref unitsProfile, out var pts))
            return false;
        // Without an override or a nominal, the circle is treated as a hole (inward).
        bool inward = inwardPositiveNormalsOverride ?? nominalCircle?.InwardPositiveNormals ?? true;
        var circle = new PM.GeoCircle();
        if (!SeedPlanar(circle, nominalCircle?.Frame, pts, unitsProfile, out double rMean))
            return false;
        bool locked = lockCircleRadius && nominalCircle != null;
        // Circles, ellipses and slots compensate with the radial part of the offset; the other
        // shapes use the full offset.
        double comp = Comp(pointsToFit, inward, p => p.offsetRadial, unitsProfile);
        // An unlocked diameter starts at twice the mean distance of the points from the seeded
        // centre.
        circle.Diameter = locked ? 2 * (ToPriz(nominalCircle.Radius, unitsProfile) - comp) : 2 * rMean;
        if (!circle.Fit(pts, locked))
            return false;
        circle.Offset((locked ? 0 : Extreme(circle, pts, ExtremeSide(circleFitMethod.ToString(), inward))) + comp);
        actualCircle = new Circle { Frame = ToFrame(circle, unitsProfile), Radius = FromPriz(circle.Diameter / 2, unitsProfile), InwardPositiveNormals = inward };
        return actualCircle.Radius > 0;
    }

    public bool DoEllipseFit(Ellipse nominalEllipse, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit,
        EllipseFitMethod ellipseFitMethod, UnitsProfile unitsProfile, out Ellipse actualEllipse)
    {
        actualEllipse = null;
        if (!Prepare(pointsToFit, 5, ref unitsProfile, out var pts))
            return false;
        bool inward = inwardPositiveNormalsOverride ?? nominalEllipse?.InwardPositiveNormals ?? true;
        var ellipse = new PM.GeoEllipse();
        if (!SeedPlanar(ellipse, nominalEllipse?.Frame, pts, unitsProfile, out double rMean))
            return false;
        // Without a nominal, the axes start 10% above and below the mean diameter, so the library
        // begins from an unequal pair.
        ellipse.MajorAxis = nominalEllipse != null ? 2 * ToPriz(nominalEllipse.MajorAxis, unitsProfile) : 2.2 * rMean;
        ellipse.MinorAxis = nominalEllipse != null ? 2 * ToPriz(nominalEllipse.MinorAxis, unitsProfile) : 1.8 * rMean;
        if (!ellipse.Fit(pts))
            return false;
        ellipse.Offset(Extreme(ellipse, pts, ExtremeSide(ellipseFitMethod.ToString(), inward)) + Comp(pointsToFit, inward, p => p.offsetRadial, unitsProfile));
        var frame = ToFrame(ellipse, unitsProfile);
        double a = FromPriz(ellipse.MajorAxis / 2, unitsProfile), b = FromPriz(ellipse.MinorAxis / 2, unitsProfile);
        // The library can finish with the minor axis longer than the major one.
        if (Math.Abs(b) > Math.Abs(a))
        {
            // The major axis must run along X: turn the frame a quarter about Z.
            frame = new NTransform(frame.GetTranslation(), frame.GetZAxis(), frame.GetYAxis());
            (a, b) = (b, a);
        }
        // Absolute values, because the fitted axis lengths may have come back negative.
        actualEllipse = new Ellipse { Frame = frame, MajorAxis = Math.Abs(a), MinorAxis = Math.Abs(b), InwardPositiveNormals = inward };
        return true;
    }

    public bool DoSlotFit(Slot nominalSlot, Slot.TypeOfSlot slotType, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit,
        SlotFitMethod slotFitMethod, SlotFitType slotFitType, UnitsProfile unitsProfile, out Slot actualSlot)
    {
        actualSlot = null;
        if (!Prepare(pointsToFit, 5, ref unitsProfile, out var pts))
            return false;
        bool inward = inwardPositiveNormalsOverride ?? nominalSlot?.InwardPositiveNormals ?? true;
        var slot = new PM.GeoClosedSlot
        {
            SlotType = slotType == Slot.TypeOfSlot.Square ? PM.GeoClosedSlot.GdtClosedSlotType.RECTANGULAR : PM.GeoClosedSlot.GdtClosedSlotType.OBROUND
        };
        if (!SeedPlanar(slot, nominalSlot?.Frame, pts, unitsProfile, out _))
            return false;
        if (nominalSlot != null)
        {
            // Nominal sizes are lengths and are not halved, unlike the radii and axes of the other
            // shapes.
            slot.Length = ToPriz(nominalSlot.Length, unitsProfile);
            slot.Width = ToPriz(nominalSlot.Width, unitsProfile);
        }
        else
        {
            // Extents of the points along the seed's length and width directions.
            var local = pts.Select(p => ToLocal(slot, p)).ToList();
            // The spread of the points in the seed's local X, used as the starting length; for
            // example, local X from -12 to 8 gives 20.
            slot.Length = local.Max(p => p.x) - local.Min(p => p.x);
            slot.Width = local.Max(p => p.y) - local.Min(p => p.y);
        }
        if (!slot.Fit(pts))
            return false;
        slot.Offset(Extreme(slot, pts, ExtremeSide(slotFitMethod.ToString(), inward)) + Comp(pointsToFit, inward, p => p.offsetRadial, unitsProfile));
        actualSlot = new Slot
        {
            Frame = ToFrame(slot, unitsProfile), Length = FromPriz(slot.Length, unitsProfile), Width = FromPriz(slot.Width, unitsProfile),
            SlotType = slotType, InwardPositiveNormals = inward
        };
        return true;
    }

    public bool DoConeFit(Cone nominalCone, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit, ConeFitMethod coneFitMethod,
        UnitsProfile unitsProfile, out Cone actualCone)
    {
        actualCone = null;
        // Six points are required; without an override or a nominal, the cone is treated as a boss
        // (not inward).
        if (!Prepare(pointsToFit, 6, ref unitsProfile, out var pts))
            return false;
        bool inward = inwardPositiveNormalsOverride ?? nominalCone?.InwardPositiveNormals ?? false;
        var cone = new PM.GeoCone();
        if (nominalCone != null)
        {
            SetSeed(cone, nominalCone.Frame, pts, unitsProfile);
            // The angle is converted on its own, because only the units profiles know the angle
            // units.
            cone.IncludedAngle = UnitOfAngle.Convert(nominalCone.IncludedAngle, unitsProfile, _prizUnitsProfile);
        }
        else
        {
            // Seed from the points: the axis through their centroid along the principal direction whose
            // spread stands apart (around a surface of revolution the other two spread alike), then the
            // line their distance from it makes along it (radius = a + b * height) for the vertex and the angle.
            var c = new NVector3(pts.Average(p => p.X), pts.Average(p => p.Y), pts.Average(p => p.Z));
            // Scatter matrix of the points about the centroid; its eigenvalues give the spread
            // along each principal direction.
            var cov = Matrix<double>.Build.Dense(3, 3);
            foreach (var p in pts)
            {
                var d = Vector<double>.Build.Dense(new[] { p.X - c.x, p.Y - c.y, p.Z - c.z });
                cov += d.OuterProduct(d);
            }
            var evd = cov.Evd(Symmetricity.Symmetric);
            double[] spread = evd.EigenValues.Select(v => v.Real).ToArray();
            // Indices of the eigenvalues, sorted from smallest to largest spread.
            int[] order = Enumerable.Range(0, 3).OrderBy(i => spread[i]).ToArray();
            (int zi, int xi) = spread[order[1]] - spread[order[0]] < spread[order[2]] - spread[order[1]] ? (order[2], order[0]) : (order[0], order[2]);
            var (ez, ex) = (evd.EigenVectors.Column(zi), evd.EigenVectors.Column(xi));
            cone.SetFrame(c.x, c.y, c.z, ez[0], ez[1], ez[2], ex[0], ex[1], ex[2]);
            // For each point, its height along the seed axis and its distance from that axis.
            var local = pts.Select(p => ToLocal(cone, p)).Select(l => (h: l.z, r: new NVector3(l.x, l.y, 0).Length())).ToList();
            double hMean = local.Average(l => l.h), rMean = local.Average(l => l.r);
            // Least-squares slope of distance against height. It is 0 when all heights are equal,
            // which gives no line.
            double shh = local.Sum(l => (l.h - hMean) * (l.h - hMean)), slope = shh > 0 ? local.Sum(l => (l.h - hMean) * (l.r - rMean)) / shh : 0;
            // A zero slope means a cylinder-like spread with no vertex, so the seed gives up.
            if (slope == 0)
                return false;
            // The vertex lies where the radius reaches zero; the cone opens away from it.
            PM.GeoTransform t = cone.Frame;
            // The axis is flipped when the radius shrinks with height, so that it points from the
            // vertex toward the open end.
            NVector3 axis = new NVector3(t.R1C3, t.R2C3, t.R3C3) * Math.Sign(slope);
            // The vertex is at the height where the fitted radius is zero. For hMean 10, rMean 5
            // and slope 0.5, that height is 10 - 5 / 0.5 = 0.
            NVector3 vertex = new NVector3(t.X, t.Y, t.Z) + new NVector3(t.R1C3, t.R2C3, t.R3C3) * (hMean - rMean / slope);
            // The full included angle, in degrees, from the half-angle whose tangent is the slope:
            // a slope of 0.5 gives about 53.13.
            cone.XYZIJKA(vertex.x, vertex.y, vertex.z, axis.x, axis.y, axis.z, 2 * Math.Atan(Math.Abs(slope)) * 180 / Math.PI);
        }
        if (!cone.Fit(pts))
            return false;
        cone.Offset(Extreme(cone, pts, ExtremeSide(coneFitMethod.ToString(), inward)) + Comp(pointsToFit, inward, p => p.offset, unitsProfile));
        actualCone = new Cone
        {
            Frame = ToFrame(cone, unitsProfile), IncludedAngle = UnitOfAngle.Convert(cone.IncludedAngle, _prizUnitsProfile, unitsProfile),
            InwardPositiveNormals = inward
        };
        // The cone's length is set from the original points in caller units.
        actualCone.AdjustLengthUsingPoints(pointsToFit.Select(p => p.pt));
        return true;
    }

    public bool DoTorusFit(Torus nominalTorus, bool? inwardPositiveNormalsOverride, List<FitPoint> pointsToFit, TorusFitMethod torusFitMethod,
        UnitsProfile unitsProfile, out Torus actualTorus)
    {
        actualTorus = null;
        // Eight points are required; without an override or a nominal, the torus is treated as a
        // boss.
        if (!Prepare(pointsToFit, 8, ref unitsProfile, out var pts))
            return false;
        bool inward = inwardPositiveNormalsOverride ?? nominalTorus?.InwardPositiveNormals ?? false;
        var torus = new PM.GeoTorus();
        // A blank torus (no radii yet, as a fit's own torus before its first result) seeds nothing.
        if (nominalTorus != null && nominalTorus.ValidateGeometry())
        {
            SetSeed(torus, nominalTorus.Frame, pts, unitsProfile);
            torus.MajorRadius = ToPriz(nominalTorus.MajorRadius, unitsProfile);
            torus.MinorRadius = ToPriz(nominalTorus.MinorRadius, unitsProfile);
        }
        else
        {
            // Seed: the mid plane of the points, the mean radius and the spread about it.
            if (!SeedPlanar(torus, null, pts, unitsProfile, out double rMean))
                return false;
            torus.MajorRadius = rMean;
            // The minor radius is the largest distance of any point from the mean-radius circle in
            // the plane, but never below 1e-3, so the seed never has a zero tube.
            torus.MinorRadius = Math.Max(1e-3, pts.Select(p => ToLocal(torus, p)).Max(l => Math.Abs(new NVector3(l.x, l.y, 0).Length() - rMean)));
        }
        if (!torus.Fit(pts))
            return false;
        torus.Offset(Extreme(torus, pts, ExtremeSide(torusFitMethod.ToString(), inward)) + Comp(pointsToFit, inward, p => p.offset, unitsProfile));
        actualTorus = new Torus
        {
            Frame = ToFrame(torus, unitsProfile), MajorRadius = FromPriz(torus.MajorRadius, unitsProfile),
            MinorRadius = FromPriz(torus.MinorRadius, unitsProfile), InwardPositiveNormals = inward
        };
        // Success depends on the fitted torus passing its own geometry check, not just on the
        // library fit.
        return actualTorus.ValidateGeometry();
    }

    #endregion IGeomFitProvider

    #region Helpers

    /// <summary>Points in library units; false when there are fewer than <paramref name="required"/>.</summary>
    private bool Prepare(List<FitPoint> pointsToFit, int required, ref UnitsProfile unitsProfile, out List<PM.GeoPoint> pts)
    {
        // Replacing a null profile here also reaches the caller's variable through ref, so the
        // later conversions and FromPriz see the same profile.
        unitsProfile ??= DefaultUnitsProfile;
        // A ref parameter cannot be captured in a lambda, so the profile is copied into a local
        // for the query.
        var units = unitsProfile;
        // Invalid points are dropped before counting. A null list leaves pts null and fails below.
        pts = pointsToFit?.Where(p => p.pt.IsValid())
                          .Select(p => p.pt.Convert(units.LengthUnits, _prizUnitsProfile.LengthUnits).GetGeoPoint()).ToList();
        if (pts == null || pts.Count < required)
        {
            // The count reported is the number of valid points after filtering.
            logger.Warn($"Fit needs {required} points, got {pts?.Count ?? 0}");
            return false;
        }
        return true;
    }

    private double ToPriz(double length, UnitsProfile units) => UnitOfLength.Convert(length, units, _prizUnitsProfile);

    private double FromPriz(double length, UnitsProfile units) => UnitOfLength.Convert(length, _prizUnitsProfile, units);

    /// <summary>Sets the shape's frame from the nominal frame (caller units), or the points' centroid.</summary>
    private void SetSeed(PM.GeoFeature f, NTransform frame, List<PM.GeoPoint> pts, UnitsProfile units)
    {
        NVector3 o, z, x;
        if (frame != null)
        {
            // Only the origin is converted; the axes are directions and have no length unit.
            o = frame.GetTranslation().Convert(units.LengthUnits, _prizUnitsProfile.LengthUnits);
            (z, x) = (frame.GetZAxis(), frame.GetXAxis());
        }
        else
        {
            // Without a nominal frame, the seed is centred on the points with the world Z and X
            // axes.
            o = new NVector3(pts.Average(p => p.X), pts.Average(p => p.Y), pts.Average(p => p.Z));
            (z, x) = (new NVector3(0, 0, 1), new NVector3(1, 0, 0));
        }
        f.SetFrame(o.x, o.y, o.z, z.x, z.y, z.z, x.x, x.y, x.z);
    }

    /// <summary>
    /// Seeds a planar shape: the nominal frame if any, else the least-squares plane of the points
    /// with X along their widest spread. Gives the mean in-plane distance from the origin.
    /// </summary>
    private bool SeedPlanar(PM.GeoFeature f, NTransform frame, List<PM.GeoPoint> pts, UnitsProfile units, out double rMean)
    {
        rMean = 0;
        if (frame != null)
            SetSeed(f, frame, pts, units);
        else
        {
            var plane = new PM.GeoPlane();
            // Fitting the plane is the only way this seed can fail before the radius check.
            if (!plane.FitPlane(pts))
                return false;
            PM.GeoPoint o = plane.Origin;
            PM.GeoUnitVector z = plane.Axis, x = plane.RefAxis;
            // The plane's reference axis becomes the shape's X axis.
            f.SetFrame(o.X, o.Y, o.Z, z.I, z.J, z.K, x.I, x.J, x.K);
        }
        // The mean distance of the points from the frame origin within the XY plane. It is zero,
        // and the seed fails, when all points lie on the local Z axis.
        rMean = pts.Select(p => ToLocal(f, p)).Average(l => new NVector3(l.x, l.y, 0).Length());
        return rMean > 0;
    }

    private static NVector3 ToLocal(PM.GeoFeature f, PM.GeoPoint p)
    {
        PM.GeoTransform t = f.Frame;
        var d = new NVector3(p.X - t.X, p.Y - t.Y, p.Z - t.Z);
        // Dot products with the frame's first and third columns give the local X and Z, as ToFrame
        // reads them; the second column gives Y.
        return new NVector3(d.Dot(new NVector3(t.R1C1, t.R2C1, t.R3C1)), d.Dot(new NVector3(t.R1C2, t.R2C2, t.R3C2)),
            d.Dot(new NVector3(t.R1C3, t.R2C3, t.R3C3)));
    }

    /// <summary>The shape's frame in caller units.</summary>
    private NTransform ToFrame(PM.GeoFeature f, UnitsProfile units)
    {
        PM.GeoTransform t = f.Frame;
        var o = new NVector3(t.X, t.Y, t.Z).Convert(_prizUnitsProfile.LengthUnits, units.LengthUnits);
        // Built from the origin, the Z column and the X column, in that order, as the frame swap
        // in DoEllipseFit also uses.
        return new NTransform(o, new NVector3(t.R1C3, t.R2C3, t.R3C3), new NVector3(t.R1C1, t.R2C1, t.R3C1));
    }

    /// <summary>+1 to move to the outermost point, -1 to the innermost, 0 to stay least squares.</summary>
    private static int ExtremeSide(string method, bool inward) => method switch
    {
        "MinimumCircumscribe" => 1,
        "MaximumInscribe" => -1,
        "LeastSquaresHighPoint" => inward ? -1 : 1,
        _ => 0
    };

    /// <summary>How far the method moves the fitted surface along its outward normal: to the extreme point asked for.</summary>
    private static double Extreme(PM.GeoFeature f, List<PM.GeoPoint> pts, int side) =>
        side == 0 ? 0 : side > 0 ? pts.Max(f.Deviation) : pts.Min(f.Deviation);

    /// <summary>
    /// How far (library units, along the outward normal) the material surface lies from the surface
    /// of the probe centres: further out for a hole, further in for a boss.
    /// </summary>
    private double Comp(List<FitPoint> fitPoints, bool inward, Func<FitPoint, double> offset, UnitsProfile units)
    {
        // The mean offset of all the given points, including any that Prepare dropped as invalid,
        // converted to library units.
        double probe = ToPriz(fitPoints.Average(offset), units);
        // A positive result moves the surface outward (a hole) and a negative one moves it inward
        // (a boss). For example, an offset of 1.5 gives +1.5 or -1.5.
        return inward ? probe : -probe;
    }

    #endregion Helpers
}
