/*
 * Intersects one line with one circle to fill two point output features, using the base class for
 * the two-input check and for writing the results. Intersectable requires a circle and a line
 * among the inputs, either directly or as a construction whose actual behavior has that shape.
 * ComputeIntersection splits the inputs into nominal and actual toys, sets the nominal points when
 * it can, then computes the actual points and returns an error string, or null on success.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Constructions.Intersector;

public class LineCircleIntersectionProvider : IntersectionProviderBase
{
	public override ConstructionMethod IntersectionConstructionMethod => ConstructionMethod.LineCircleIntersection;

	public override bool Intersectable(HashSet<Toy> inputToys)
	{
		if (!base.Intersectable(inputToys))
			return false;

		// Both searches run over the same input set, so together with the base two-input rule they
		// accept a line and a circle in either order.
		if (inputToys.FirstOrDefault(it => it is CircleToy ||
		                                   (it is Construction consIn &&
		                                    consIn.GetActualBehavior() is CircleBehavior)) == null)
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
		var actCirc = actToys.GetSpecificToys<CircleToy>(actToy => actToy.Valid);

		var nomLines = nomToys.GetSpecificToys<LineToy>(actToy => actToy.Valid);
		var nomCirc = nomToys.GetSpecificToys<CircleToy>(actToy => actToy.Valid);

		// The nominal pass is optional: if there isn't exactly one valid nominal line and circle,
		// or no points are found, nominal points and contributors stay unchanged and the actual
		// pass still runs.
		if (nomLines.Count == 1 && nomCirc.Count == 1)
		{
			var nomLine = nomLines.First();
			var nomCircle = nomCirc.First();
			if (PointFactory.TryToMakePoints(nomLine.LineGeom, nomCircle.CircleGeom, out var computedPoint1,
				    out var computedPoint2, out var reason))
			{
				nomContributors = nomLine.GetContributors();
				nomContributors.UnionWith(nomCircle.GetContributors());
				SetIntersections(true, outputPtFeatures, computedPoint1, computedPoint2);
			}
		}

		// Zero or several valid actual lines or circles stop here, before actContributors is
		// assigned.
		if (actLines.Count != 1 || actCirc.Count != 1)
			return Strings.Invalid_inputs;
		var actLine = actLines.First();
		var actCircle = actCirc.First();
		if (!PointFactory.TryToMakePoints(actLine.LineGeom, actCircle.CircleGeom, out var actPoint1, out var actPoint2,
			    out _))
			return Strings.Intersection_not_found;
		actContributors = actLine.GetContributors();
		actContributors.UnionWith(actCircle.GetContributors());
		SetIntersections(false, outputPtFeatures, actPoint1, actPoint2);
		return null;
	}
}
