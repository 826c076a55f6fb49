/*
 * Defines how a straight-line feature is built and evaluated in a metrology construction.
 * LineBehavior takes one of its listed construction methods and computes a Line from the input
 * bucket's planes, lengths, rays, points, transforms or measured geometry, then wraps it in a
 * LineToy. Each method also gathers the contributors of every input that is a PhysicalToy. For
 * actual (non-nominal) results, the settings then condition the direction: it is matched to the
 * nominal first and optionally reversed after that. The rest of the class supplies evaluation
 * data: length and angle criteria, linear and angular errors in the nominal frame, secondary
 * directions from point normals, and the GD&T checks a line may carry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.GDT;
using GARSALIA.Logging;
using GARSALIA.Optimization;

namespace GARSALIA.Data.Metrology
{
  [BlurAttribute("LineBehavior", 0)]
  public class LineBehavior : GeometryBehavior, ISingleInputPlanable
  {
    #region Constructors
    /// <summary>
    /// Only the parameterless constructor creates fresh LineBehaviorSettings. The copy and
    /// serializer constructors do not assign _settings themselves.
    /// </summary>
    public LineBehavior()
    {
      _settings = new LineBehaviorSettings();
    }
    public LineBehavior(LineBehavior other)
      : base(other)
    {
    }

    protected LineBehavior(BlurSerializer s)
      : base(s)
    {
    }

    #endregion

    #region Properties
    /// <summary>
    /// This is a direct cast, so a settings object of another type throws InvalidCastException
    /// instead of giving null.
    /// </summary>
    public LineBehaviorSettings LineBehaviorSettings => (LineBehaviorSettings) Settings;

    public override HashSet<ConstructionMethod> AvailableConstructionMethods => _availableConstructionMethods;

    /// <summary>
    /// Every available method, Auto included, is also offered for selection.
    /// </summary>
    public override HashSet<ConstructionMethod> SelectableConstructionMethods => AvailableConstructionMethods;
    #endregion

    public override MetrologyBuildingToy MakeToy()
    {
      return new LineToy();
    }
    public override string DescriptiveName => Strings.Line;

    /// <summary>
    /// Points derived from a line can be taken at end A, the object midpoint or end B, in that
    /// order.
    /// </summary>
    public override IList<ConstructionMethod> GetCardinalPointConstructionMethodsForPointBehavior()
    {
      return new List<ConstructionMethod> { ConstructionMethod.EndA, ConstructionMethod.ObjectMidPoint, ConstructionMethod.EndB };
    }

    protected override GeometryExtraction GetGeometryExtraction(PhysicalToy physToy, BoundedPlane projectionPlane)
    {
      // The extraction gets the toy's line, the projection plane and the owning construction's
      // name. The cast requires the toy's geometry to be a Line.
      return new LineExtraction((Line)physToy.GetGeometry()) { projectionPlaneInWorld = projectionPlane, FeatureName = parentConstruction.Name };
    }

    protected override bool FilterCloudToFaces => false;

    #region GeometryConstruction Methods
    /// <summary>
    /// Builds the line for one construction method and collects contributors. It returns null, with
    /// reasonInvalid set where a failure reason is known, when no line results. A method without a
    /// case throws InvalidOperationException. Inputs are read by fixed index, so the bucket must
    /// already hold what each method needs, for example two planes for PlanePlaneIntersection or
    /// one length and one point for ParallelThroughPoint.
    /// </summary>
    protected override PhysicalToy DoConstructionMethod(ConstructionMethod method, InputBucketContents ib, bool isNominal, IRemoveFromBuilding toyRemover, System.Threading.CancellationToken cancellationToken, ref HashSet<INTransform> contributors, out string reasonInvalid)
    {
      reasonInvalid = null;
      // The incoming set is replaced by a new empty one, so anything the caller put in it is
      // dropped, and the caller sees the new set through the ref.
      contributors = [];
      Line newGeom;
      switch (method)
      {
        case ConstructionMethod.FitToPoints:
        case ConstructionMethod.FitToCloud:
          // Both fit methods share the base fitter. A null result passes through the cast and
          // reaches the null return below.
          newGeom = (Line) DoGeomFit(isNominal, ib, method, null, null, contributors, toyRemover, cancellationToken, out reasonInvalid);
          break;
        case ConstructionMethod.ExtractFromCloud:
          newGeom = (Line) ExtractFromCloud(ib, typeof(Line), toyRemover, cancellationToken, contributors, out reasonInvalid);
          break;
        case ConstructionMethod.PlanePlaneIntersection:
        {
          PlaneToy p1 = ib.Planes[0];
          PlaneToy p2 = ib.Planes[1];
          // Intersects the two planes. On success, the line's ends are adjusted to the extrema of
          // the bounding points gathered from both planes.
          if (LineFactory.MakeLine(p1.BoundedPlaneGeom, p2.BoundedPlaneGeom, out newGeom, out _))
          {
            List<NVector3> bound = [];
            List<NVector3> pts1 = p1.GetGraphicalBoundingPointsInWorld();
            if (pts1 != null)
            {
              bound.AddRange(pts1);
            }

            List<NVector3> pts2 = p2.GetGraphicalBoundingPointsInWorld();
            if (pts2 != null)
            {
              bound.AddRange(pts2);
            }

            // Extrema along the line need at least two points. With fewer, the line keeps the ends
            // MakeLine produced.
            if (bound.Count >= 2)
            {
              newGeom.AdjustEndsToMatchExtrema(bound, true);
            }

            contributors.UnionWith(p1.GetContributors());
            contributors.UnionWith(p2.GetContributors());
          }
          else
          {
            reasonInvalid = Strings.Intersection_not_found;
          }
          break;
        }
        case ConstructionMethod.LineProjectedToPlane:
        {
          ILength lenToy1 = ib.Lengths[0];
          PlaneToy p1 = ib.Planes[0];

          lenToy1.GetEndPoints(out NVector3 start1, out NVector3 end1);
          // The length input becomes a line through its two end points, which is then combined
          // with the plane.
          if (LineFactory.MakeLine(new Line(start1, end1), p1.BoundedPlaneGeom, out newGeom, out _))
          {
            // A length input that is not a PhysicalToy adds no contributors. The same pattern
            // holds for every input below.
            if (lenToy1 is PhysicalToy pt1)
            {
              contributors.UnionWith(pt1.GetContributors());
            }

            contributors.UnionWith(p1.GetContributors());
          }
          else
          {
            reasonInvalid = Strings.Intersection_not_found;
          }
          break;
        }
        case ConstructionMethod.MutualPerpendicular:
        {
          IRay ln1 = ib.Rays[0];
          IRay ln2 = ib.Rays[1];
          // Each ray is wrapped as a Line before the factory call.
          if (LineFactory.MakeLine(new Line(ln1.GetRay()), new Line(ln2.GetRay()), out newGeom, out _))
          {
            if (ln1 is PhysicalToy pt1)
            {
              contributors.UnionWith(pt1.GetContributors());
            }

            if (ln2 is PhysicalToy pt2)
            {
              contributors.UnionWith(pt2.GetContributors());
            }
          }
          else
          {
            reasonInvalid = Strings.Intersection_not_found;
          }
          break;
        }
        case ConstructionMethod.BetweenPointAndLine:
        {
          ILength ptTwo1 = ib.Lengths[0];
          IPointReducible pt1 = ib.PointReducibles[0];
          ptTwo1.GetEndPoints(out NVector3 start1, out NVector3 end1);
          // The point input is first reduced to a single point, then combined with the line
          // through the length's end points.
          if (LineFactory.MakeLine(pt1.GetReduciblePoint(), new Line(start1, end1), out newGeom, out _, true))
          {
            if (ptTwo1 is PhysicalToy pt1Toy)
            {
              contributors.UnionWith(pt1Toy.GetContributors());
            }

            if (pt1 is PhysicalToy pt2)
            {
              contributors.UnionWith(pt2.GetContributors());
            }
          }
          else
          {
            reasonInvalid = Strings.Invalid_inputs;
          }

          break;
        }
        case ConstructionMethod.ParallelThroughPoint:
        {
          ILength ptTwo1 = ib.Lengths[0];
          IPointReducible pt1 = ib.PointReducibles[0];
          ptTwo1.GetEndPoints(out NVector3 start1, out NVector3 end1);
          // Builds a line parallel to the length's line, through the reduced point.
          if (LineFactory.MakeLineParallelThroughPoint(new Line(start1, end1), pt1.GetReduciblePoint(), out newGeom, out _))
          {
            if (ptTwo1 is PhysicalToy pt1Toy)
            {
              contributors.UnionWith(pt1Toy.GetContributors());
            }

            if (pt1 is PhysicalToy pt2)
            {
              contributors.UnionWith(pt2.GetContributors());
            }
          }
          else
          {
            reasonInvalid = Strings.Invalid_inputs;
          }

          break;
        }
        case ConstructionMethod.LineLineBisector:
        {
          ILength lenToy1 = ib.Lengths[0];
          ILength lenToy2 = ib.Lengths[1];
          lenToy1.GetEndPoints(out NVector3 start1, out NVector3 end1);
          lenToy2.GetEndPoints(out NVector3 start2, out NVector3 end2);
          // This helper returns the line directly, so failure shows as null instead of a false
          // result.
          newGeom = LineFactory.MakeLineBetweenLines(new Line(start1, end1), new Line(start2, end2), out _);
          if (newGeom != null)
          {
            if (lenToy1 is PhysicalToy pt1)
            {
              contributors.UnionWith(pt1.GetContributors());
            }

            if (lenToy2 is PhysicalToy pt2)
            {
              contributors.UnionWith(pt2.GetContributors());
            }
          }
          else
          {
            reasonInvalid = Strings.Invalid_inputs;
          }
          break;
        }
        case ConstructionMethod.BetweenPointAndIPlanar:
        {
          IPointReducible pt1 = ib.PointReducibles[0];
          IPlanar plan1 = ib.Planars[0];
          // Combines the reduced point with the planar input's plane.
          if (LineFactory.MakeLine(pt1.GetReduciblePoint(), plan1.GetPlane(), out newGeom, out _, true))
          {
            if (pt1 is PhysicalToy pt1Toy)
            {
              contributors.UnionWith(pt1Toy.GetContributors());
            }

            if (plan1 is PhysicalToy pt2)
            {
              contributors.UnionWith(pt2.GetContributors());
            }
          }
          else
          {
            reasonInvalid = Strings.Invalid_inputs;
          }
          break;
        }
        case ConstructionMethod.FromObjectAxis:
        {
          INTransform trans = ib.Transforms[0];
          // This fallback length is used when the transform is not a PhysicalToy, or its geometry
          // is null or reports no size. For example, a plain transform gives a ray of length 10.
          var length = 10.0;
          if (trans is PhysicalToy phy)
          {
            contributors.UnionWith(phy.GetContributors());
            if (phy.GetGeometry()?.GetSize() is { } s)
            {
              length = s;
            }
          }
          // The ray starts at the transform's translation and follows the axis chosen by
          // FromObjectAxis, which is Z by default. This method never sets reasonInvalid.
          var ray = new Ray(trans.Transform.GetTranslation(), trans.Transform.GetAxis(LineBehaviorSettings.FromObjectAxis), length);
          newGeom = new Line();
          newGeom.Set(ray);
          break;
        }
        case ConstructionMethod.MeasuredGeometry:
        {
          PhysicalToy p = ib.PhysicalToys[0];
          // The cast requires the measured toy's geometry to be a Line.
          newGeom = (Line) p.GetGeometry().MakeCopy();
          contributors.UnionWith(p.GetContributors());
          break;
        }
        default:
          throw new InvalidOperationException();
      }

      // Null reaches this check when a fit, extraction or factory call found no line. The caller
      // gets null together with any reason set above.
      if (newGeom == null)
      {
        return null;
      }
      // Direction conditioning applies only to actual results, and nominal lines are left
      // untouched. Matching runs before reversal, so with both flags set, whatever direction the
      // match produced is then flipped.
      if (!isNominal)
      {
        if (LineBehaviorSettings.MatchNominalDirection)
        {
          ConditionActualToMatchNominal(newGeom);
        }
        if (LineBehaviorSettings.ReverseDirection)
        {
          newGeom.Reverse();
        }
      }
      return new LineToy() { LineGeom = newGeom };
    }

    /// <summary>
    /// Moves only the computed line into the existing actual toy, which keeps that toy instance.
    /// Both arguments must be LineToys or the casts throw.
    /// </summary>
    protected override void SetOutputToy(Toy existingActual, Toy computedActual)
    {
      var notNominal = (LineToy)existingActual;
      var computed = (LineToy)computedActual;
      notNominal.LineGeom = computed.LineGeom;
    }

    protected override GeometryFit GetGeometryFitInstance => new LineFit();
    #endregion

    /// <summary>
    /// Secondary directions are computed only after a FitToPoints construction; otherwise both stay
    /// NVector3.Invalid. Each direction is the normalized mean of the valid normals of the nominal
    /// or actual point toys. It stays Invalid when no point toy has a valid normal. For example,
    /// normals (0,0,1) and (0,1,0) average to (0,0.5,0.5), which normalizes to about
    /// (0,0.707,0.707).
    /// </summary>
    public override void GetSecondaryDirections(InputBucket data, Construction construction, out NVector3 nominalSecondaryDirection, out NVector3 actualSecondaryDirection)
    {
      nominalSecondaryDirection = NVector3.Invalid;
      actualSecondaryDirection = NVector3.Invalid;
      if (LastConstructionMethod != ConstructionMethod.FitToPoints)
      {
        return;
      }
      HashSet<Toy> objectToys;
      // The child toys are read under a lock on the construction object, so this read is
      // serialized with other code that locks the same construction.
      lock (construction)
      {
        objectToys = data.GetChildToysAndDrillContainers();
      }

      var t = DataExtractionHelpers.GetNominalAndActualToys(objectToys);
      var pointToysNominal = t.Nominal;
      var pointToys = t.Actual.GetSpecificToys<Toy>();

      List<NVector3> pointToyNormal = pointToysNominal.GetSpecificToys<Toy>().OfType<PointToy>().Select(pt => pt.Normal).Where(n => n.IsValid()).ToList();
      if (pointToyNormal.HasElements())
      {
        nominalSecondaryDirection = new NVector3(pointToyNormal.Avg()).Normalize();
      }

      var pointNormal = pointToys.OfType<PointToy>().Select(pt => pt.Normal).Where(n => n.IsValid()).ToArray();
      if (pointNormal.HasElements())
      {
        actualSecondaryDirection = new NVector3(pointNormal.Avg()).Normalize();
      }
    }

    public override bool AutoExtractNearbyNominal(GeometryBase actualGeom, MetrologyBuilding bld, IRemoveFromBuilding ut)
    {
      // Lines delegate to the shared worker. The remover argument is not passed on.
      return AutoExtractNearbyNominalWorker(actualGeom, bld);
    }

    /// <summary>
    /// Adds a straightness check to the base defaults, matching PrimaryFormCheckType.
    /// </summary>
    public override List<GDTCheckToy> GetDefaultGdtChecks()
    {
      var baseList = base.GetDefaultGdtChecks();
      baseList.Add(new GDTCheckStraightnessToy());
      return baseList;
    }
    public override Type PrimaryFormCheckType { get { return typeof(GDTCheckStraightnessToy); } }

    /// <summary>
    /// Adds one length criterion and one angle criterion to the base set. Length takes its nominal
    /// from a valid nominal that is an ILength, and its actual from a valid actual that is an
    /// ILength. The angle has a nominal of 0. It gets an actual, measured with
    /// AngleBetweenIgnoreSign, only when both toys are valid and both give valid directions. Both
    /// criteria are added even when left unset.
    /// </summary>
    public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
    {
      var set = base.GetCriteriaSetInFrame(frameOfReference);

      var b = parentConstruction.GetNominalOrComputedNominal();
      var actual = parentConstruction.GetActualPhysicalToy();
      var angle = new CriteriaAngle(Criteria.AngleBetween) { Nominal = 0.DegToRad() };
      // An actual that is null or not an IDirection gives an Invalid direction, which later keeps
      // the angle unset.
      var actualDir = actual is IDirection ab1 ? ab1.GetDirection() : NVector3.Invalid;
      var len = new CriteriaLength(Criteria.Length);
      if (b != null && b.Valid)
      {
        if (b is ILength bLen)
        {
          len.Nominal = bLen.Length;
        }
        if (b is IDirection ab && ab.GetDirection() is { } dir && dir.IsValid() && actualDir.IsValid() && actual.Valid)
        {
          angle.Actual = dir.AngleBetweenIgnoreSign(actualDir);
        }
      }

      if (actual != null && actual.Valid)
      {
        if (actual is ILength actLen)
        {
          len.Actual = actLen.Length;
        }
      }

      set.Add(len);
      set.Add(angle);
      AddMaxMinDeviationToCriteria(set);
      return set;
    }

    /// <summary>
    /// Returns null unless both nominal and actual are valid IRay toys. Otherwise it maps the
    /// actual ray's midpoint into the nominal frame and keeps only x and y, which are the offsets
    /// across the nominal frame's Z axis. It also returns the direction's two spherical deviations
    /// from that Z axis and the total angle to it. For example, a midpoint at (0.2, -0.1, 5) in the
    /// nominal frame gives linear offsets (0.2, -0.1), and the 5 along the axis is dropped.
    /// </summary>
    public override Tuple<double[], double[], double> GetLinearAndAngularErrors()
    {
      var b = parentConstruction.GetNominalOrComputedNominal();
      var actual = parentConstruction.GetActualPhysicalToy();
      // The nominal is only checked to be an IRay. It is its Transform, not its ray, that is used
      // below.
      if (b is not IRay || actual is not IRay actLine)
      {
        return null;
      }

      if (!b.Valid || !actual.Valid)
      {
        return null;
      }

      var nomTransform = b.Transform;
      var actualRay = actLine.GetRay();
      // The transform's ! operator maps the world-space midpoint into the nominal frame.
      var linearOffsets = !nomTransform * actualRay.GetMidPoint();
      var normalSphericalOffsets = actualRay.normal.GetAngularDeviationFromZAxisInFrame(nomTransform);
      var normalAngle = actualRay.normal.AngleBetweenIgnoreSign(nomTransform.GetZAxis());

      var linearResults = new[] { linearOffsets.x, linearOffsets.y };
      var normalSphericalResults = new[] { normalSphericalOffsets.Item1, normalSphericalOffsets.Item2 };
      var normalAngleResult = normalAngle;
      return new Tuple<double[], double[], double>(linearResults, normalSphericalResults, normalAngleResult);
    }

    /// <summary>
    /// Appends the line-specific GD&amp;T types to the base list without filtering duplicates.
    /// </summary>
    public override List<Type> ValidGdtCheckTypesForBehavior()
    {
      var toReturn = base.ValidGdtCheckTypesForBehavior();
      toReturn.Add(typeof(GDTCheckStraightnessToy));
      toReturn.Add(typeof(GDTCheckFlatnessToy));
      toReturn.Add(typeof(GDTCheckPerpendicularityToy));
      toReturn.Add(typeof(GDTCheckParallelismToy));
      toReturn.Add(typeof(GDTCheckAngularityToy));
      toReturn.Add(typeof(GDTCheckTruePositionToy));
      toReturn.Add(typeof(GDTCheckCompositeTruePositionToy));
      toReturn.Add(typeof(GDTCheckTotalRunoutToy));

      return toReturn;
    }

    public override bool CanBeDatum => true;

    /// <summary>
    /// This set is shared by all instances and is also returned as the selectable set.
    /// </summary>
    static readonly HashSet<ConstructionMethod> _availableConstructionMethods = new HashSet<ConstructionMethod>
    {
      ConstructionMethod.Auto,
      ConstructionMethod.FitToPoints,
      ConstructionMethod.FitToCloud,
      ConstructionMethod.ExtractFromCloud,
      ConstructionMethod.PlanePlaneIntersection,
      ConstructionMethod.LineProjectedToPlane,
      ConstructionMethod.MutualPerpendicular,
      ConstructionMethod.BetweenPointAndLine,
      ConstructionMethod.BetweenPointAndIPlanar,
      ConstructionMethod.FromObjectAxis,
      ConstructionMethod.LineLineBisector,
      ConstructionMethod.ParallelThroughPoint,
      ConstructionMethod.MeasuredGeometry,
    };

    static readonly ILogIt logger = LogItFactory.Instance.GetLogger("LineBehavior");
  }
}
