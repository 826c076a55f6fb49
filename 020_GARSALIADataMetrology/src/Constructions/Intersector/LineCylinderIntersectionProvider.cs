/*
 * Intersects a line feature with a cylinder feature to produce two output points. Intersectable
 * first defers to the base check, then requires some input that is a line and some that is a
 * cylinder, either as a toy or as a construction whose actual behavior is of that kind.
 * ComputeIntersection splits the inputs into nominal and actual toys and fills the nominal points
 * when the nominal line and cylinder intersect. It then requires exactly one valid actual line and
 * cylinder, and returns a localized error string or null on success.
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
    /// Provides the method to intersect and find points on a line and cylinder
    /// </summary>
    public class LineCylinderIntersectionProvider : IntersectionProviderBase
    {
        public override ConstructionMethod IntersectionConstructionMethod
        {
            get { return ConstructionMethod.LineCylinderIntersection; }
        }

        public override bool Intersectable(HashSet<Toy> inputToys)
        {
            if (!base.Intersectable(inputToys)) return false;

            // Check for 1 line and 1 cylinder
            if (inputToys.FirstOrDefault(it =>
                (it as LineToy) != null || (it as Construction)?.GetActualBehavior() as LineBehavior != null) == null)
                return false;
            if (inputToys.FirstOrDefault(it =>
                (it as CylinderToy) != null || (it as Construction)?.GetActualBehavior() as CylinderBehavior != null) == null)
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

            // Only valid toys count. For example, two valid actual lines give a count of 2, and
            // the call then fails with Invalid_inputs.
            var actLines = actualToys.GetSpecificToys<LineToy>(actToy => actToy.Valid);
            var actCylinders = actualToys.GetSpecificToys<CylinderToy>(actToy => actToy.Valid);

            var nomLines = nominalToys.GetSpecificToys<LineToy>(actToy => actToy.Valid);
            var nomCylinders = nominalToys.GetSpecificToys<CylinderToy>(actToy => actToy.Valid);

            string reasonInvalid;

            // The nominal result is optional. A missing nominal pair or a failed nominal
            // intersection is skipped, and only the actual result decides the return value.
            if (nomLines.Count == 1 && nomCylinders.Count == 1)
            {
                LineToy nomLine = nomLines.First();
                CylinderToy nomCylinder = nomCylinders.First();
                if (PointFactory.TryToMakePoints(nomLine.LineGeom, nomCylinder.CylinderGeom, out NVector3 pt1Nominal, out NVector3 pt2Nominal, out reasonInvalid))
                {
                    nomContributors = nomLine.GetContributors();
                    nomContributors.UnionWith(nomCylinder.GetContributors());
                    SetIntersections(true, outputPtFeatures, pt1Nominal, pt2Nominal);
                }
            }

            // Errors are returned as strings, not thrown; null means success.
            if (actLines.Count != 1 || actCylinders.Count != 1)
            {
                return (Strings.Invalid_inputs);
            }

            LineToy actLine = actLines.First();
            CylinderToy actCylinder = actCylinders.First();
            if (!PointFactory.TryToMakePoints(actLine.LineGeom, actCylinder.CylinderGeom, out NVector3 pt1Actual, out NVector3 pt2Actual, out reasonInvalid))
            {
                return (Strings.Intersection_not_found);
            }

            // Actual contributors are set only after a successful actual intersection. On an
            // earlier return, the ref sets keep what the caller passed, apart from nominal ones
            // set above.
            actContributors = actLine.GetContributors();
            actContributors.UnionWith(actCylinder.GetContributors());
            SetIntersections(false, outputPtFeatures, pt1Actual, pt2Actual);

            return (null);
        }
    }
}
