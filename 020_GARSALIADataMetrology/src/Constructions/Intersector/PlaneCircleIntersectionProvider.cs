/*
 * Intersects a plane feature with a circle feature to obtain two points, in the same way as the
 * line-cylinder provider. Intersectable passes only after the base check and only when some input
 * is a circle and some is a plane, given either as toys or as constructions with a circle or plane
 * actual behavior. ComputeIntersection sets nominal points when possible, then demands exactly one
 * valid actual plane and circle. It writes the actual points and returns a localized message on
 * failure or null on success.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Constructions.Intersector
{
    /// <summary>
    /// Provides the method to intersect and find points on a plane and circle
    /// </summary>
    public class PlaneCircleIntersectionProvider : IntersectionProviderBase
    {
        public override ConstructionMethod IntersectionConstructionMethod
        {
            get { return ConstructionMethod.PlaneCircleIntersection; }
        }

        public override bool Intersectable(HashSet<Toy> inputToys)
        {
            if (!base.Intersectable(inputToys)) return false;

            // Check for 1 Circle and 1 Plane
            if (inputToys.FirstOrDefault(it =>
                (it as CircleToy) != null || (it as Construction)?.GetActualBehavior() as CircleBehavior != null) == null)
                return false;
            // As with the circle check, one matching input is enough here; duplicates are caught
            // later by the count checks.
            if (inputToys.FirstOrDefault(it =>
                (it as PlaneToy) != null || (it as Construction)?.GetActualBehavior() as PlaneBehavior != null) == null)
                return false;

            return true; // it is Intersectable!
        }

        public override string ComputeIntersection(
            MetrologyBuilding bld,
            List<GeometryConstruction> outputPtFeatures,
            HashSet<Toy> inputToys,
            ref HashSet<INTransform> nomContributors,
            ref HashSet<INTransform> actContributors)
        {
            var (nominalToys, actualToys) = DataExtractionHelpers.GetNominalAndActualToys(inputToys);

            // Invalid toys are filtered out, so one valid plus one invalid actual plane still
            // counts as a single plane.
            var actPlanes = actualToys.OfType<PlaneToy>().Where(at => at.Valid).ToList();
            var actCircles = actualToys.OfType<CircleToy>().Where(at => at.Valid).ToList();

            var nomPlanes = nominalToys.OfType<PlaneToy>().Where(at => at.Valid).ToList();
            var nomCircles = nominalToys.OfType<CircleToy>().Where(at => at.Valid).ToList();

            string reasonInvalid;

            // Nominal points are computed only for exactly one valid nominal plane and circle.
            // Otherwise, or if the intersection fails, the nominal outputs and nomContributors are
            // left as they were.
            if (nomPlanes.Count == 1 && nomCircles.Count == 1)
            {
                PlaneToy nomPlane = nomPlanes[0];
                CircleToy nomCircle = nomCircles[0];
                // The plane enters the intersection through its BoundedPlaneGeom.
                if (PointFactory.TryToMakePoints(nomPlane.BoundedPlaneGeom, nomCircle.CircleGeom, out NVector3 pt1Nominal, out NVector3 pt2Nominal, out reasonInvalid))
                {
                    nomContributors = nomPlane.GetContributors();
                    nomContributors.UnionWith(nomCircle.GetContributors());
                    SetIntersections(true, outputPtFeatures, pt1Nominal, pt2Nominal);
                }
            }

            if (actPlanes.Count != 1 || actCircles.Count != 1)
            {
                return (Strings.Invalid_inputs);
            }

            PlaneToy actPlane = actPlanes[0];
            CircleToy actCircle = actCircles[0];
            // A failed actual intersection returns Intersection_not_found without touching
            // actContributors or the actual outputs.
            if (!PointFactory.TryToMakePoints(actPlane.BoundedPlaneGeom, actCircle.CircleGeom, out NVector3 pt1Actual, out NVector3 pt2Actual, out reasonInvalid))
            {
                return (Strings.Intersection_not_found);
            }

            // Contributors from both the plane and the circle are merged before the actual points
            // are written.
            actContributors = actPlane.GetContributors();
            actContributors.UnionWith(actCircle.GetContributors());
            SetIntersections(false, outputPtFeatures, pt1Actual, pt2Actual);

            return (null);
        }
    }
}
