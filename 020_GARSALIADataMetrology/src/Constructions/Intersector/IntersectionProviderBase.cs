using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Constructions.Intersector;

public abstract class IntersectionProviderBase
{
	public abstract ConstructionMethod IntersectionConstructionMethod
	{
		get;
	}

	public abstract string? ComputeIntersection(MetrologyBuilding bld, List<GeometryConstruction> outputPtFeatures,
		HashSet<Toy> inputToys, ref HashSet<INTransform>? nomContributors, ref HashSet<INTransform>? actContributors);

	public virtual bool Intersectable(HashSet<Toy> inputToys)
	{
		// Exactly two inputs are needed. With a HashSet, First and Last are just the two elements
		// in enumeration order, not a fixed role.
		if (inputToys.Count != 2)
			return false;

		var firstInput = inputToys.First();
		var secondInput = inputToys.Last();
		// Only the first input's kind is tested, so a non-construction first input paired with a
		// construction second one still passes.
		if (firstInput is Construction && !(secondInput is Construction)) // both inputs must be either constructions
			return false;
		if (firstInput is PhysicalToy && !(secondInput is PhysicalToy)) //or  physical toys
			return false;

		return true;
	}

	public int NumberOfIntersections => 2;

	public static List<GeometryConstruction> GetOutputPointFeatures(Node outputNode)
	{
		var retList = outputNode.GetDirectChildToys().OfType<GeometryConstruction>()
			.Where(con => con.MyComputable == outputNode.MyComputable).ToList();
		return retList;
	}

	/// <summary>
	/// Set up nominal-only PointBehavior output features under an intersector output node of the corresponding type. After this, they need to be populated with the actual data.
	/// </summary>
	public static void InitializeOutputPointFeatures(MetrologyBuilding bld, Node outputFolder,
		IRemoveFromBuilding toyRemover, bool inputsAreConstructionsWithNominals, int numRequired)
	{
		//Remove or add outputs if needed
		List<GeometryConstruction> outputPtFeatures = GetOutputPointFeatures(outputFolder);
		// Positive means surplus outputs; for example 3 existing with 2 required removes the one
		// at index 2.
		int removeCount = outputPtFeatures.Count - numRequired;
		if (removeCount > 0)
		{
			var targets = new List<Toy>(removeCount);
			// Trims from the end so the lower-indexed outputs and their names survive.
			for (int ii = outputPtFeatures.Count - 1; ii >= numRequired; ii--) //remove those with the higher names/indices
				targets.Add(outputPtFeatures[ii]);
			toyRemover.RemoveToys(targets);
			// Keeps the local list in step with what was removed, since it is iterated below.
			outputPtFeatures.RemoveRange(numRequired, removeCount);
		}
		else if (outputPtFeatures.Count < numRequired)
		{
			for (int ii = outputPtFeatures.Count; ii < numRequired; ii++)
			{
				var outPtC = new GeometryConstruction(new PointBehavior())
				{
					Name = $"{((Toy)outputFolder.MyComputable).Name} {Strings.Intersection}-{ii}",
					MyComputable = outputFolder.MyComputable
				};
				outPtC.Behavior.LastConstructionMethod = outPtC.Behavior.DesiredConstructionMethod =
					ConstructionMethod.SinglePoint;
				outputFolder.AddChildAugmentToyNameIfNeeded(
					new Cubby(outPtC, PrescribedChild.NominalConstructionChild));
				outputPtFeatures.Add(outPtC);
				// The actual child must exist before GetActualPhysicalToy is used on the next line
				// and in the loop below.
				outPtC.MakePrescribedChild(PrescribedChild.ActualConstructionChild);
				outPtC.GetActualPhysicalToy()
					.MyComputable = outPtC; //Since actual constructions do not show up in ShowChildrenToys.
			}
		}

		//For each output
		foreach (var outputPtFeature in outputPtFeatures)
		{
			// Without nominal inputs the output has no computed nominal, only an actual.
			if (!inputsAreConstructionsWithNominals)
				outputPtFeature.SetComputedNominal(bld, null, false, toyRemover);
			else
			{
				//Create output nominal, if needed.  Supply it with the UI Flags
				var outPt = (PointToy)outputPtFeature.GetComputedNominal();
				if (outPt == null) //Does not exist because we were not already a point construction or there were none that match the number of inputs
				{
					outPt = new PointToy(); //New point
					outputPtFeature.SetComputedNominal(bld, outPt, false, toyRemover);
					outPt.MyComputable = outputPtFeature;
				}

				// Invalidated so the output stays invalid unless a later SetIntersections writes a
				// point.
				outPt.Valid = false; //Force a recompute by invalidating
			}

			outputPtFeature.GetActualPhysicalToy().Valid = false; //Force a recompute by invalidating
		}
	}

	protected static void SetIntersections(bool forNominal, List<GeometryConstruction> outputPtFeatures,
		NVector3 computedPoint1, NVector3 computedPoint2)
	{
		// A missing point leaves that output invalid; only the actual side records a failure
		// reason.
		void SetPhysToy(GeometryConstruction outputPtFeature, NVector3 computedPoint, bool b)
		{
			var pt = b ? (PointToy)outputPtFeature.GetComputedNominal() : (PointToy)outputPtFeature.GetActual();
			if (computedPoint.IsValid())
			{
				pt.Point = computedPoint;
				pt.Valid = true;
			}
			else if (!b)
				outputPtFeature.InvalidComputationReason = Strings.Intersection_not_found;
		}

		// Assumes at least two output features, which is the count this class reports in
		// NumberOfIntersections.
		SetPhysToy(outputPtFeatures[0], computedPoint1, forNominal);
		SetPhysToy(outputPtFeatures[1], computedPoint2, forNominal);
	}
}
