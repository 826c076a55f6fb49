/*
 * Intersects one line with one cone and writes the two resulting points into the first two output
 * features. It reuses the base checks and helpers, adding only the shape tests and the geometry
 * call. Nominal and actual toys are handled separately: the nominal points are set only when
 * exactly one valid nominal line and cone exist and the points can be made, while the actual pair
 * must meet the same condition or an error string is returned.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Constructions.Intersector;

public class LineConeIntersectionProvider : IntersectionProviderBase
{
	public override ConstructionMethod IntersectionConstructionMethod => ConstructionMethod.LineConeIntersection;

	public override bool Intersectable(HashSet<Toy> inputToys)
	{
		if (!base.Intersectable(inputToys))
			return false;

		// Because both tests scan the same two-item set, the order of the line and the cone in the
		// inputs does not matter.
		if (inputToys.FirstOrDefault(it => it is ConeToy ||
		                                   (it is Construction consIn &&
		                                    consIn.GetActualBehavior() is ConeBehavior)) == null)
			return false;
		if (inputToys.FirstOrDefault(it => it is LineToy ||
		                                   (it is Construction consIn &&
		                                    consIn.GetActualBehavior() is LineBehavior)) == null)
			return false;

		return true;
	}

	public override string? ComputeIntersection(MetrologyBuilding bld,
		List<GeometryConstruction> outputPtFeatures, HashSet<Toy> inputToys,
		ref HashSet<INTransform>? nomContributors, ref HashSet<INTransform>? actContributors)
	{
		var inputs = DataExtractionHelpers.GetNominalAndActualToys(inputToys);
		var actToys = inputs.Actual;
		var nomToys = inputs.Nominal;

		var actLines = actToys.GetSpecificToys<LineToy>(actToy => actToy.Valid);
		var actCone = actToys.GetSpecificToys<ConeToy>(actToy => actToy.Valid);

		var nomLines = nomToys.GetSpecificToys<LineToy>(actToy => actToy.Valid);
		var nomCone = nomToys.GetSpecificToys<ConeToy>(actToy => actToy.Valid);

		// A nominal failure is silent and returns nothing, so a measured-only setup can still
		// produce actual intersection points.
		if (nomLines.Count == 1 && nomCone.Count == 1)
		{
			var nomLine = nomLines.First();
			var nomSphere = nomCone.First();
			if (PointFactory.TryToMakePoints(nomLine.LineGeom, nomSphere.ConeGeom, out var computedPoint1,
				    out var computedPoint2, out var reason))
			{
				nomContributors = nomLine.GetContributors();
				nomContributors.UnionWith(nomSphere.GetContributors());
				SetIntersections(true, outputPtFeatures, computedPoint1, computedPoint2);
			}
		}

		if (actLines.Count != 1 || actCone.Count != 1)
			return Strings.Invalid_inputs;
		var actLine = actLines.First();
		var actSphere = actCone.First();

		// The factory's failure reason is discarded here; the caller only receives the generic
		// not-found string.
		if (!PointFactory.TryToMakePoints(actLine.LineGeom, actSphere.ConeGeom, out var actPoint1, out var actPoint2,
			    out _))
			return Strings.Intersection_not_found;
		// The contributors of the line and the cone are merged, so the output depends on both
		// inputs.
		actContributors = actLine.GetContributors();
		actContributors.UnionWith(actSphere.GetContributors());
		SetIntersections(false, outputPtFeatures, actPoint1, actPoint2);
		return null;
	}
}
