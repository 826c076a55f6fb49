/*
 * Builds a metrology geometry feature from the toys dropped into its input bucket, as an abstract
 * base whose subclasses supply the actual geometry work. BuildIt picks a construction method
 * (explicit, or guessed by PickConstructionMethod, which tries candidates through
 * ValidateInputsForConstructionMethod), prepares or deletes the parent construction's auxiliary
 * clouds and meshes for that method, optionally computes a nominal from nominal-only inputs, and
 * then calls the overridden DoConstructionMethod for the actual. Subclasses reach shared helpers
 * from there: DoGeomFit for least-squares fitting to points or clouds, and ExtractFromCloud and
 * ExtractFromMesh for extraction guided by nominals in order of preference. Fit and extraction
 * results are written back onto parentConstruction as error statistics, error sets, an error cloud
 * and diagnostic clouds. lastComputedNominal is serialized with the behavior and reset at the
 * start of each nominal pass.
 */
namespace GARSALIA.Data.Metrology;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;

#region BlurObject definition information

/*class begin*/
[Blur("GeometryBehavior", 0)]
/*class end*/
public abstract class GeometryBehavior : ConstructionBehavior
{
	#region Serialization Constructors
	/// <summary>Blur Serialize/Deserialize default-constructor</summary>
	protected GeometryBehavior()
	{ }

	/// <summary>Copy Constructor</summary>
	protected GeometryBehavior(GeometryBehavior other)
	  : base(other)
	{
		// The copy does not carry the computed nominal over; it stays null until the copy's next
		// BuildIt recomputes it.
		this.lastComputedNominal = null;
	}

	/// <summary>Serialization Constructor</summary>
	protected GeometryBehavior(BlurSerializer s)
	  : base(s)
	{
		// Read directly after the base fields, mirroring the write order in Serialize; changing
		// either side without the other misaligns the stream.
		this.lastComputedNominal = (PhysicalToy)s.ReadObject();
	}

	/// <summary>"Blur Serialize"</summary>
	override public void Serialize(BlurSerializer s)
	{
		base.Serialize(s);
		// Must stay after base.Serialize so the serialization constructor reads it back in the
		// same position.
		s.Write(this.lastComputedNominal);
	}

	#endregion Serialization Constructors

	/// <summary>This metrology feature is expected to be stuck to a parent.
	/// Set this to false for a construction behavior that is allowed to exist by itself.</summary>
	public virtual bool IsSticky => true;

	/// <summary>
	/// Used by DoCommonFitStuff only for nominal fits: if the fit's maximum residual exceeds this,
	/// the fitted nominal is discarded. For example a Max of 0.0004 keeps the nominal, while 0.002
	/// makes the fit return null.
	/// </summary>
	public const double FitComputedNominalTolerance = 0.001;

	#region BlurProperty definition information

	//************************************************************
	//* Built-in Properties serialized with this class follow...
	//************************************************************
	#region lastComputedNominal
	/// <summary>Backing field for lastComputedNominal</summary>
	public PhysicalToy lastComputedNominal;
	#endregion lastComputedNominal

	#endregion

	/// <summary>
	/// The base behavior offers no methods, so PickConstructionMethod in Auto mode finds nothing
	/// and reports Invalid_inputs unless a subclass overrides this.
	/// </summary>
	public virtual HashSet<ConstructionMethod> AvailableConstructionMethods => _noConstructionMethods;
	private static readonly HashSet<ConstructionMethod> _noConstructionMethods = new HashSet<ConstructionMethod>();
	/// <summary>
	/// Static sets that subclasses can return from AvailableConstructionMethods; they are shared by
	/// every such subclass, so they must be treated as read-only. The second set is the first
	/// without ExtractFromCloud.
	/// </summary>
	protected static readonly HashSet<ConstructionMethod> _fitConstructionMethods = new HashSet<ConstructionMethod>() { ConstructionMethod.Auto, ConstructionMethod.FitToPoints, ConstructionMethod.FitToCloud, ConstructionMethod.ExtractFromCloud, ConstructionMethod.MeasuredGeometry };
	protected static readonly HashSet<ConstructionMethod> _fitNoExtractConstructionMethods = new HashSet<ConstructionMethod>() { ConstructionMethod.Auto, ConstructionMethod.FitToPoints, ConstructionMethod.FitToCloud, ConstructionMethod.MeasuredGeometry };
	private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("GeometryBehavior");

	/// <summary>
	/// Direct casts: they throw InvalidCastException if the parent construction or settings are of
	/// another type.
	/// </summary>
	public GeometryConstruction TypedConstruction => (GeometryConstruction)parentConstruction;
	public GeometryConstructionBehaviorSettings TypedSettings => (GeometryConstructionBehaviorSettings)Settings;

	/// <summary>
	/// Makes a fresh toy on every access just to read its geometry; it is null when MakeToy does
	/// not return a PhysicalToy. Callers only test it against ISurfaceGeometry to decide on surface
	/// filtering.
	/// </summary>
	GeometryBase GeometryType => (this.MakeToy() as PhysicalToy)?.GetGeometry();

	#region Outputs and Visualization

	/// <summary>
	/// Add CriteriaGDT objects for any check toys that are normal children of this construction to the incoming set.
	/// </summary>
	public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
	{
		// The frame argument is not used here; the result is a new list holding whatever GDT
		// criteria results the typed construction already computed, or an empty list if it has
		// none.
		var retVal = new List<ICriteriaDouble>();

		var computedCriteria = this.TypedConstruction.GetGDTCriteriaResults();

		if (computedCriteria.HasElements())
		{
			retVal.AddRange(computedCriteria);
		}

		return retVal;
	}

	/// <summary>
	/// Subclasses that fit return their fit object here. Validation treats null as needing a single
	/// point (via the ?? 1 fallbacks), and DoGeomFit reads its points after fitting.
	/// </summary>
	protected virtual GeometryFit GetGeometryFitInstance
	{
		get { return null; }
	}
	#endregion Outputs and Visualization


	#region Construction
	/// <summary>
	/// Returns null on success or a user-facing reason on failure. With a null bucket the current
	/// actual toy is reused as is; otherwise the method is chosen, outputs are prepared, a nominal
	/// is computed from nominal-only inputs, inputs are validated and DoConstructionMethod produces
	/// the actual, which SetOutputToy copies into the parent's actual toy.
	/// </summary>
	public override string BuildIt(MetrologyBuilding bld, InputBucket inputBucket, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, ref HashSet<INTransform> nomContributors, ref HashSet<INTransform> actContributors)
	{
		//Make sure there is ground to stand on, because we are about to destroy the house.
		void RemoveNonstandardOutputs()
		{
			// Clears every method-specific output (filtered cloud, the three extraction clouds and
			// the extraction mesh), used when no method-specific outputs should remain.
			parentConstruction.DeleteFilteredCloud(toyRemover);
			parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.AcceptedPointsCloud, toyRemover);
			parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.BandedTolCloud, toyRemover);
			parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.ExtremaEvaluationCloud, toyRemover);
			parentConstruction.DeleteFeatureExtractionMesh(toyRemover);
		}

		PhysicalToy actual;

		if (inputBucket == null) //Special case used by sticky points inside MetrologyFreature
		{
			// No method choice, validation or output preparation happens on this path; the
			// existing actual toy goes straight to SetOutputToy below.
			actual = this.parentConstruction.GetActualPhysicalToy();
		}
		else
		{
			// The same ordered contents are wrapped twice: the bucket built with true drives
			// method choice, validation and the actual computation, while the one built with false
			// feeds only the nominal-only routing further down.
			var contents = inputBucket.GetChildToysAndDrillContainersOrdered();

			var nominalIb = new InputBucketContents(contents, true);
			ConstructionMethod method = this.PickConstructionMethod(nominalIb, out var invalidReason);
			// Auto coming back means no method could be chosen. ObjectMidPoint is also refused
			// when it was only guessed in Auto mode, so a single linear input is not silently
			// turned into a midpoint; an explicitly chosen ObjectMidPoint still proceeds.
			if (method == ConstructionMethod.Auto || (this.DesiredConstructionMethod == ConstructionMethod.Auto && method == ConstructionMethod.ObjectMidPoint))
			{
				RemoveNonstandardOutputs();
				this.LastConstructionMethod = ConstructionMethod.Unknown;
				return invalidReason ?? Strings.Could_not_determine_computation_method;
			}

			// Each case deletes the outputs the chosen method will not produce and clears the ones
			// it will fill, so stale data from a previous method never lingers beside the new
			// result.
			switch (method)
			{
				case ConstructionMethod.ExtractFromMesh:
					this.parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.AcceptedPointsCloud, toyRemover);
					this.parentConstruction.DeleteFilteredCloud(toyRemover);
					this.ResetOrMakeExtractionMesh();
					this.ResetOrMakeExtractionCloud(PrescribedChild.BandedTolCloud);
					this.ResetOrMakeExtractionCloud(PrescribedChild.ExtremaEvaluationCloud);
					break;
				case ConstructionMethod.ExtractFromCloud:
					this.parentConstruction.DeleteFeatureExtractionMesh(toyRemover);
					this.parentConstruction.DeleteFilteredCloud(toyRemover);
					this.ResetOrMakeExtractionCloud(PrescribedChild.AcceptedPointsCloud);
					this.ResetOrMakeExtractionCloud(PrescribedChild.BandedTolCloud);
					this.ResetOrMakeExtractionCloud(PrescribedChild.ExtremaEvaluationCloud);
					break;
				case ConstructionMethod.ScanEdgePointBH:
				case ConstructionMethod.ScanEdgePointBK:
					this.parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.AcceptedPointsCloud, toyRemover);
					this.parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.BandedTolCloud, toyRemover);
					this.parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.ExtremaEvaluationCloud, toyRemover);
					// Mesh-only input keeps the extraction mesh, cloud-only input keeps the
					// filtered cloud, and mixed or neither input removes both.
					if (nominalIb.Meshes.Any() && !nominalIb.Clouds.Any())
					{
						this.parentConstruction.DeleteFilteredCloud(toyRemover);
						this.ResetOrMakeExtractionMesh();
					}
					else if (nominalIb.Clouds.Any() && !nominalIb.Meshes.Any())
					{
						var filterCloud = this.parentConstruction.GetFilteredCloudOrAdd();
						filterCloud.Clear();
						filterCloud.Transform = new NTransform();
						this.parentConstruction.DeleteFeatureExtractionMesh(toyRemover);
					}
					else
					{
						this.parentConstruction.DeleteFilteredCloud(toyRemover);
						this.parentConstruction.DeleteFeatureExtractionMesh(toyRemover);
					}
					break;
				case ConstructionMethod.FitToPointsAndClouds:
					this.parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.AcceptedPointsCloud, toyRemover);
					this.parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.BandedTolCloud, toyRemover);
					this.parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.ExtremaEvaluationCloud, toyRemover);
					this.parentConstruction.DeleteFeatureExtractionMesh(toyRemover);
					// Cleared and reset to an identity transform so this build's filtered points
					// start from an empty cloud with no leftover placement.
					var fltrCloud = this.parentConstruction.GetFilteredCloudOrAdd();
					fltrCloud.Clear();
					fltrCloud.Transform = new NTransform();
					break;
				default:
					RemoveNonstandardOutputs();
					break;
			}

			// Recorded before validation, so it reflects the chosen method even if the inputs
			// later prove invalid.
			this.LastConstructionMethod = method;

			//Handler Nominal-Specific Routing
			var ibNom = new InputBucketContents(contents, false);
			// Both the stored nominal and its contributors are reset every pass, so a nominal from
			// an earlier build cannot survive when the inputs change.
			var nominalForNominalOnlyInput = ibNom.AllToys.OfType<PhysicalToy>().ToList();
			this.lastComputedNominal = null;
			nomContributors = null;

			if (nominalForNominalOnlyInput.Any())
			{
				//Special Case: if we were given a nominal geometry as an input we should use it directly.
				if (nominalForNominalOnlyInput.All(nomToy => nomToy.Valid) && !nominalForNominalOnlyInput.OfType<UnknownToy>().Any())
				{
					invalidReason = this.ValidateInputsForConstructionMethod(method, ibNom, false);
					if (invalidReason == null)
					{
						this.lastComputedNominal = this.DoConstructionMethod(method, ibNom, true, toyRemover, cancellationToken, ref nomContributors, out _);
					}
				}

				if (this.lastComputedNominal == null)
				{
					// When nominal inputs exist but no nominal could be computed, an invalid
					// placeholder of this behavior's own toy type is stored instead of null, so
					// the parent can tell a failed nominal from an absent one.
					this.lastComputedNominal = (PhysicalToy)MakeToy();
					this.lastComputedNominal.Valid = false;
				}
			}


			// Checked after the nominal routing, so a nominal can still be produced when some
			// actual inputs are invalid.
			if (nominalIb.AllToys.OfType<PhysicalToy>().Any(t => !t.Valid))
			{
				return Strings.Invalid_inputs;
			}

			invalidReason = this.ValidateInputsForConstructionMethod(method, nominalIb, false);
			if (invalidReason != null)
			{
				//We should still compute nominal under normal conditions
				this.ComputeNominalIfNeeded(nominalIb);
				return invalidReason;
			}


			actual = this.DoConstructionMethod(method, nominalIb, false, toyRemover, cancellationToken, ref actContributors, out invalidReason);
			if (actual == null)
			{
				// Contributors are cleared so a failed actual does not report inputs as having
				// contributed.
				actContributors = null;
				return invalidReason;
			}
		} //End of non-Special Case


		// An UnknownToy result is not copied into the parent's actual toy; SetOutputToy in the
		// base does nothing, so subclasses decide how the computed toy updates the existing one.
		if (actual is not UnknownToy)
		{
			//Handle any uncomputed
			this.SetOutputToy(this.parentConstruction.GetActualPhysicalToyOrAdd(), actual);
		}
		return null;
	}

	/// <summary>
	/// Returns null when the bucket has the input shape a method needs, otherwise a message. Checks
	/// run in order and the first failure decides the message. forMethodGuess changes only the
	/// FromObjectAxis case; Unknown gives Invalid_inputs and any method without a case throws
	/// InvalidOperationException.
	/// </summary>
	private string ValidateInputsForConstructionMethod(ConstructionMethod method, InputBucketContents ib, bool forMethodGuess = false)
	{
		string MeetsGeomFitCriteria(bool forClouds)
		{
			// ISingleInputPlanable behaviors accept at most one plane; all others accept none. The
			// point count then comes from cloud points or point reducibles, and must reach the
			// fit's required count, or 1 when there is no fit. For example a fit needing 3 points
			// with 2 point inputs gives Insufficient_Data.
			var requiresSinglePlaneFit = this is ISingleInputPlanable;
			if ((requiresSinglePlaneFit && ib.Planes.Count > 1) || (!requiresSinglePlaneFit && ib.Planes.Count > 0))
			{
				return Strings.Too_many_planes_given;
			}

			var geomFit = this.GetGeometryFitInstance;
			if ((forClouds ? ib.CloudPoints : ib.PointReducibles.Count) < (geomFit?.GetRequiredPointCount() ?? 1))
			{
				return Strings.Insufficient_Data;
			}

			return null;
		}

		switch (method)
		{
			case ConstructionMethod.FitToPoints:
				// Every toy must fall into one of the accepted categories; if the category counts
				// sum to less than the total, something else was given. For example 5 toys made of
				// 3 points and 1 plane sum to 4, so Invalid_inputs is returned.
				if (ib.PointReducibles.Count + ib.Planes.Count + ib.Clouds.Count < ib.AllToys.Count)
				{
					return Strings.Invalid_inputs;
				}

				return MeetsGeomFitCriteria(false);
			case ConstructionMethod.FitToCloud:
				// The license check comes before any shape check, so a blocked license reports
				// that reason even for otherwise valid inputs.
				if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
				{
					return Strings.License_does_not_include_cloud_operations;
				}
				if (ib.Planes.Count + ib.Clouds.Count < ib.AllToys.Count)
				{
					return Strings.Invalid_inputs;
				}

				return MeetsGeomFitCriteria(true);
			case ConstructionMethod.ExtractFromCloud:
				if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
				{
					return Strings.License_does_not_include_cloud_operations;
				}
				// Clouds with nonzero offsets are rejected first, then missing clouds, extra
				// planes, foreign toy types and too few cloud points, in that order.
				var invalidOffsets = Cloud.CloudOffsetsMustBeZero(ib.Clouds);
				if (invalidOffsets != null)
				{
					return invalidOffsets;
				}
				if (ib.Clouds.Count == 0)
				{
					return Strings.Missing_cloud_data;
				}
				if (ib.Planes.Count > 1)
				{
					return Strings.Too_many_planes_given;
				}
				if (ib.Planes.Count + ib.Clouds.Count < ib.AllToys.Count)
				{
					return Strings.Invalid_inputs;
				}

				if (ib.CloudPoints < (this.GetGeometryFitInstance?.GetRequiredPointCount() ?? 1))
				{
					return Strings.Insufficient_Data;
				}
				return null;
			case ConstructionMethod.ExtractFromMesh:
				if (ib.Meshes.Count == 0)
				{
					return Strings.Missing_mesh_data;
				}
				if (ib.Planes.Count > 1)
				{
					return Strings.Too_many_planes_given;
				}
				if (ib.Planes.Count + ib.Meshes.Count < ib.AllToys.Count)
				{
					return Strings.Invalid_inputs;
				}
				return null;
			case ConstructionMethod.SinglePoint:
				// Exactly one point; with no plane it must be the only toy, and with one plane at
				// most two toys are allowed. For example a point, a plane and a line make 3 toys
				// and give Invalid_inputs.
				if (ib.PointReducibles.Count != 1)
				{
					return Strings.Missing_a_single_point;
				}
				switch (ib.Planes.Count)
				{
					case > 1: return Strings.Too_many_planes_given;
					case 0: if (ib.AllToys.Count <= 1) { break; } return Strings.Invalid_inputs;
					case 1: if (ib.AllToys.Count <= 2) { break; } return Strings.Invalid_inputs;
				}
				return null;
			case ConstructionMethod.ObjectMidPoint:
			case ConstructionMethod.EndA:
			case ConstructionMethod.EndB:
				// Needs exactly one linear object and nothing else in the bucket.
				if (ib.Lengths.Count != 1 || ib.AllToys.Count > 1)
				{
					return Strings.Requires_a_linear_object;
				}

				return null;
			case ConstructionMethod.LinePlaneIntersection:
				if (ib.Lengths.Count != 1)
				{
					return Strings.Requires_a_linear_object;
				}
				else if (ib.Planes.Count != 1)
				{
					return Strings.Missing_a_single_plane;
				}
				else if (ib.AllToys.Count > 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.ThreePlaneIntersection:
				if (ib.Planes.Count != 3)
				{
					return Strings.Missing_3_planes;
				}
				else if (ib.AllToys.Count != 3)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.PointProjectedToLine:
				if (ib.Lines.Count != 1)
				{
					return Strings.Missing_a_single_line;
				}
				else if (ib.PointReducibles.Count != 1)
				{
					return Strings.Missing_a_single_point;
				}
				else if (ib.AllToys.Count > 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.LineLineMutualPerpMidpoint:
				if (ib.Lengths.Count != 2 || ib.AllToys.Count > 2)
				{
					return Strings.Requires_2_linear_objects;
				}

				return null;
			case ConstructionMethod.PlanarLineLineIntersection:
				if (ib.Lengths.Count != 2)
				{
					return Strings.Requires_2_linear_objects;
				}
				else if (ib.Planes.Count != 1)
				{
					return Strings.Missing_a_single_plane;
				}
				else if (ib.AllToys.Count > 3)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.SinglePointCircle:
				// Counts PointToys rather than PointReducibles. With circle settings that ask for
				// the nominal circle's plane, no plane may be given and the parent must already
				// have a nominal or computed nominal; otherwise exactly one plane is required.
				// Without circle settings the plane is optional.
				if (ib.PointToys.Count != 1)
				{
					return Strings.Missing_a_single_point;
				}

				var settings = this.Settings as CircleBehaviorSettings;
				if (settings != null)
				{
					if (settings.UseNominalCircleForSinglePointCircleProjectionPlane)
					{
						if (ib.Planes.Count > 0)
						{
							return Strings.Too_many_planes_given;
						}
						else if (ib.AllToys.Count != 1)
						{
							return Strings.Invalid_inputs;
						}
						else if (this.parentConstruction.GetNominalOrComputedNominal() == null)
						{
							return Strings.Missing_a_single_plane;
						}
					}
					else
					{
						if (ib.Planes.Count > 1)
						{
							return Strings.Too_many_planes_given;
						}
						else if (ib.Planes.Count == 0)
						{
							return Strings.Missing_a_single_plane;
						}
						else if (ib.AllToys.Count > 2)
						{
							return Strings.Invalid_inputs;
						}
					}
				}
				else
				{
					if (ib.Planes.Count > 1)
					{
						return Strings.Too_many_planes_given;
					}
					else if (ib.AllToys.Count > 2)
					{
						return Strings.Invalid_inputs;
					}
				}

				return null;
			case ConstructionMethod.CylinderPlaneIntersection:
				if (ib.Planes.Count != 1)
				{
					return Strings.Missing_a_single_plane;
				}
				else if (ib.Cylinders.Count != 1)
				{
					return Strings.Missing_a_single_cylinder;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.ConePlaneIntersection:
				if (ib.Planes.Count != 1)
				{
					return Strings.Missing_a_single_plane;
				}
				else if (ib.Cones.Count != 1)
				{
					return Strings.Missing_a_single_cone;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.PlanePlaneIntersection:
				if (ib.Planes.Count != 2)
				{
					return Strings.Requires_2_planes;
				}
				else if (ib.AllToys.Count > 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.LineProjectedToPlane:
				if (ib.Lengths.Count != 1)
				{
					return Strings.Missing_a_single_line;
				}
				else if (ib.Planes.Count != 1)
				{
					return Strings.Missing_a_single_plane;
				}
				else if (ib.AllToys.Count > 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.PlaneSphereIntersection:
				if (ib.Planes.Count != 1)
				{
					return Strings.Missing_a_single_plane;
				}
				else if (ib.Spheres.Count != 1)
				{
					return Strings.Missing_a_single_sphere;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.ConeCylinderIntersection:
				if (ib.Cones.Count != 1)
				{
					return Strings.Missing_a_single_cone;
				}
				else if (ib.Cylinders.Count != 1)
				{
					return Strings.Missing_a_single_cylinder;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.ConeConeIntersection:
				if (ib.Cones.Count != 2)
				{
					return Strings.Requires_2_Cones;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.AtRadiusOnCone:
				if (ib.Cones.Count != 1)
				{
					return Strings.Missing_a_single_cone;
				}
				else if (ib.AllToys.Count != 1)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.MutualPerpendicular:
				// Requires exactly two rays and no other inputs.
				if ((ib.Rays.Count != 2) || (ib.AllToys.Count != 2))
				{
					return Strings.Missing_Required_Inputs;
				}


				return null;
			case ConstructionMethod.BetweenPointAndLine:
				if (ib.PointReducibles.Count != 1)
				{
					return Strings.Missing_a_single_point;
				}
				else if (ib.Lengths.Count != 1)
				{
					return Strings.Requires_a_linear_object;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.ParallelThroughPoint:
				if (ib.Lengths.Count != 1)
				{
					return Strings.Requires_a_linear_object;
				}
				else if (ib.PointReducibles.Count != 1)
				{
					return Strings.Missing_a_single_point;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.LineLineBisector:
				if (ib.Lengths.Count != 2)
				{
					return Strings.Requires_2_linear_objects;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.BetweenPointAndIPlanar:
				if (ib.PointReducibles.Count != 1)
				{
					return Strings.Missing_a_single_point;
				}
				else if (ib.Planars.Count != 1)
				{
					return Strings.Missing_a_single_plane;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.FromObjectAxis:
				if (ib.Transforms.Count != 1)
				{
					return Strings.Missing_valid_primary_axis_object;
				}
				else if (ib.AllToys.Count > 1)
				{
					return Strings.Invalid_inputs;
				}

				// When guessing, a single plane offered to a single-plane behavior that can fit is
				// refused here, so PickConstructionMethod falls through to FitToPoints. When
				// FromObjectAxis was chosen explicitly, forMethodGuess is false and the plane is
				// accepted as the axis object.
				if ((ib.Transforms[0] is PlaneToy) && forMethodGuess && this is ISingleInputPlanable &&
					(this.AvailableConstructionMethods.Contains(ConstructionMethod.FitToPoints) || this.AvailableConstructionMethods.Contains(ConstructionMethod.FitToCloud)))
				{
					/*   Special case behavior.
					 *   Normally we'd expect planes to get fitted with points, but if they give a plane to a specific feature's
					 *   axis method (for example, a Position behavior's AtAngle axis behavior), they actually meant to use that
					 *   plane explicitly.  But, we should still fit to points/cloud if that's possible...
					 */
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.PlanePlaneBisector:
				if (ib.Planes.Count != 2 || ib.AllToys.Count != 2)
				{
					return Strings.Requires_2_planes;
				}

				return null;
			case ConstructionMethod.PointAndDirection:
				if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}
				else if (ib.PointReducibles.Count < 1)
				{
					return Strings.Missing_a_single_point;
				}
				else if (ib.Directionals.Count < 1)
				{
					return Strings.Missing_a_directional_object;
				}
				else if (ib.PointReducibles.Count == 1 && ib.Directionals.Count == 1 && ib.Directionals.First() == ib.PointReducibles.First())
				{
					//Happens withObjectMidpoint method, which can return an ExtractedPoint.
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.OffsetPlane:
				if (ib.Planars.Count != 1)
				{
					return Strings.Missing_a_single_plane;
				}
				else if (ib.AllToys.Count != 1)
				{
					return Strings.Invalid_inputs;
				}

				return null;
			case ConstructionMethod.LineCircleIntersection:
				if (ib.Lines.Count != 1)
				{
					return Strings.Missing_a_single_line;
				}
				else if (ib.Circles.Count != 1)
				{
					return Strings.Missing_a_single_circle;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}
				return null;
			case ConstructionMethod.PlaneCircleIntersection:
				if (ib.Planes.Count != 1)
				{
					return Strings.Missing_a_single_plane;
				}
				else if (ib.Circles.Count != 1)
				{
					return Strings.Missing_a_single_circle;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}
				return null;
			case ConstructionMethod.ProbedEdgePoint:
				// Besides one locator point base, one CAD model and one point toy, the total must
				// equal three plus the clouds, so clouds are the only other inputs allowed.
				if (ib.PointToyBases.Count != 1) { return Strings.NeedExactlyOneLocatorPoint; }
				if (ib.Cads.Count != 1) { return Strings.Missing_CAD_Model; }
				if (ib.PointToys.Count != 1) { return Strings.Missing_a_single_point; }
				if (ib.AllToys.Count - 3 - ib.Clouds.Count != 0) { return Strings.Invalid_inputs; }
				return null;
			case ConstructionMethod.ScanEdgePointBH:
			case ConstructionMethod.ScanEdgePointBK:
				if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
				{
					return Strings.License_does_not_include_cloud_operations;
				}
				// The total must equal two plus the clouds, meshes and point toys; any other toy
				// type makes the difference nonzero and gives Invalid_inputs.
				if (ib.PointToyBases.Count != 1) { return Strings.NeedExactlyOneLocatorPoint; }
				if (ib.Cads.Count != 1) { return Strings.Missing_CAD_Model; }
				if (ib.Clouds.Count == 0 && ib.Meshes.Count == 0) { return Strings.Missing_Cloud_or_Mesh_Data; }
				if (ib.AllToys.Count - 2 - ib.Clouds.Count - ib.Meshes.Count - ib.PointToys.Count != 0) { return Strings.Invalid_inputs; }
				return null;
			case ConstructionMethod.LineConeIntersection:
				if (ib.Lines.Count != 1)
				{
					return Strings.Missing_a_single_line;
				}
				else if (ib.Cones.Count != 1)
				{
					return Strings.Missing_a_single_cone;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}
				return null;
			case ConstructionMethod.LineCylinderIntersection:
				if (ib.Lines.Count != 1)
				{
					return Strings.Missing_a_single_line;
				}
				else if (ib.Cylinders.Count != 1)
				{
					return Strings.Missing_a_single_cylinder;
				}
				else if (ib.AllToys.Count != 2)
				{
					return Strings.Invalid_inputs;
				}
				return null;
			case ConstructionMethod.FitToPointsAndClouds:
				// At least one toy, every toy a point reducible or cloud; the license is consulted
				// only when clouds are present, so point-only inputs pass under any license.
				if (ib.AllToys.Count < 1)
				{
					return Strings.Insufficient_Data;
				}
				if (ib.PointReducibles.Count + ib.Clouds.Count < ib.AllToys.Count)
				{
					return Strings.Invalid_inputs;
				}

				if (ib.Clouds.Count > 0 && ProviderStubHub.Entitlement.IsBlockingCloudOperations)
				{
					return Strings.License_does_not_include_cloud_operations;
				}
				return null;
			case ConstructionMethod.FromTangentLinesAtRadius:
				if (ib.Planes.Count == 0)
				{
					// (2 cylinders/cones) 
					if (ib.AllToys.Count != 2 || ib.Lines.Count != 2) { return Strings.Invalid_inputs; }
				}
				else if (ib.Planes.Count == 1)
				{
					// (2 cylinders + 1 plane) 
					if (ib.AllToys.Count != 3 || ib.Lines.Count != 2) { return Strings.Invalid_inputs; }
				}
				return null;
			case ConstructionMethod.OffsetAlongNormal:
				// No input checks are made for this method.
				return null;
			case ConstructionMethod.AtPointWithRadius:
				if (ib.AllToys.Count != 1) { return Strings.Invalid_inputs; }
				if (ib.PointReducibles.Count != 1) { return Strings.MissingSinglePointReducibleObject; }
				return null;
			case ConstructionMethod.MeasuredGeometry:
				// Needs exactly one physical toy whose geometry has the same runtime type as this
				// behavior's own toy geometry; GetType compares exact types, so a derived geometry
				// type does not match.
				if (ib.AllToys.Count < 1) { return Strings.Insufficient_Data; }
				if (ib.AllToys.Count != 1 || ib.PhysicalToys.Count != 1) { return Strings.Invalid_inputs; }
				var geom = ib.PhysicalToys[0].GetGeometry();
				var selfToy = this.MakeToy() as PhysicalToy;
				if (geom == null || selfToy!.GetGeometry().GetType() != geom.GetType())
				{
					return Strings.NonMatchingGeometryType;
				}

				return null;
			case ConstructionMethod.Unknown:
				return Strings.Invalid_inputs;
			default:
				// Any construction method without a case above throws here when validated.
				throw new InvalidOperationException();
		}
	}

	protected virtual PhysicalToy DoConstructionMethod(ConstructionMethod method, InputBucketContents ib, bool isNominal, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, ref HashSet<INTransform> contributors, out string invalidReason)
	{
		// Subclasses must override this: return the computed toy, or null with invalidReason set,
		// add inputs to contributors, and treat isNominal true as the nominal pass from BuildIt.
		throw new InvalidOperationException(); // should be overwritten by child
	}

	/// <summary>
	/// Nominal is ALWAYS computed together with actual in the base class.
	/// However in ScanEdgePointBH, we may need a rather time-consuming 'ExtractNominalFromLocator',
	/// which we would prefer to do lazily rather than incurring every time we compute the feature,
	/// even if the user (correctly) supplies the nominal. 
	/// Override this method to change this behavior.
	/// </summary>
	protected virtual void ComputeNominalIfNeeded(InputBucketContents ib)
	{
	}

	/// <summary>
	/// Base does nothing; subclasses copy the computed geometry into the parent's existing actual
	/// toy.
	/// </summary>
	protected virtual void SetOutputToy(Toy existingActual, Toy computedActual)
	{
	}

	/// <summary>
	/// Fits this behavior's geometry either to clouds (FitToCloud) or to point reducibles (every
	/// other method), adding the inputs to contributors, which must not be null. On success it
	/// records the fit points for GDT and the fit statistics; on failure it returns null with the
	/// reason from the fit helpers.
	/// </summary>
	protected GeometryBase DoGeomFit(bool isNominal, InputBucketContents ib, ConstructionMethod method, GeometryPlanarSettings planarSettings, GeometryRadialSettings radialSettings, HashSet<INTransform> contributors, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, out string invalidReason)
	{
		GeometryBase geomResult;
		var geomFit = this.GetGeometryFitInstance;
		var maxPts = this.TypedSettings.MaxPointsToUse;

		// Only the first plane serves as the projection plane; validation elsewhere limits how
		// many planes reach here.
		var projectionPlane = ib.Planes.FirstOrDefault();
		var boundedPlane = projectionPlane?.BoundedPlaneGeom;

		if (projectionPlane != null)
		{
			contributors.UnionWith(projectionPlane.GetContributors());
		}

		if (method == ConstructionMethod.FitToCloud)
		{
			foreach (var cloud in ib.Clouds)
			{
				contributors.UnionWith(cloud.GetContributors());
			}

			// Directions are requested only when every cloud carries them, so mixed clouds are
			// fitted without directions.
			var allHaveDirections = ib.Clouds.All(cld => cld.Metadata.HasFlag(CloudMetadata.HasDirections));
			// The first fit uses a subset capped at the maximum point count.
			var cloudPts = Cloud.GetSubsetFromMultipleCloudsInWorld(ib.Clouds, maxPts, allHaveDirections, false);
			var planarOffsets = cloudPts.GetPlanarOffsets();
			var radialOffsets = cloudPts.GetRadialOffsets();

			geomResult = this.FitToClouds(geomFit, cloudPts.Points, cloudPts.Directions, planarOffsets, radialOffsets, boundedPlane, planarSettings, radialSettings, toyRemover, out invalidReason);
			// Surface filtering needs a first fit as reference geometry. The filter then runs over
			// all cloud points (int.MaxValue), and the survivors are decimated back to the maximum
			// count and fitted again, replacing the first result.
			if (this.GeometryType is ISurfaceGeometry && this.TypedSettings.SurfaceFiltering != GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Off)
			{
				var cloudPtsUnfiltered = Cloud.GetSubsetFromMultipleCloudsInWorld(ib.Clouds, int.MaxValue, allHaveDirections, false);

				var res = this.DoArealSurfaceFiltering(cloudPtsUnfiltered.Points, cloudPtsUnfiltered.Directions, geomResult, toyRemover, cancellationToken);
				if (!res.success)
				{
					invalidReason = res.reason;
					return null;
				}

				
				// The filter returns indices into the unfiltered point list, so each kept point's
				// planar and radial offsets are looked up at its original index; offsetFilterPts
				// receives planar offsets and offsetFilterDirs radial offsets.
				var offsetFilterPts = new double[res.indices.Count];
				var offsetFilterDirs = new double[res.indices.Count];
				planarOffsets = cloudPtsUnfiltered.GetPlanarOffsets();
				radialOffsets = cloudPtsUnfiltered.GetRadialOffsets();
				for (int i = 0; i < res.indices.Count; i++)
				{
					offsetFilterPts[i] = planarOffsets[res.indices[i]];
					offsetFilterDirs[i] = radialOffsets[res.indices[i]];
				}

				// Decimation is done in place: slot i receives element i times the increment, then
				// the tail is cut. Since the source index is never below i when the increment is
				// at least 1, no already overwritten slot is read. pts is the same list as
				// res.points, so the refit below sees the truncated data.
				if (res.points.Count > maxPts)
				{
					var pts = res.points;
					var dirs = res.dirs;
					var inc = res.points.ComputeIncrement(maxPts);
					for (int i = 0; i < maxPts; i++)
					{
						pts[i] = pts[(int)(i * inc)];
						dirs[i] = dirs[(int)(i * inc)];
						offsetFilterPts[i] = offsetFilterPts[(int)(i * inc)];
						offsetFilterDirs[i] = offsetFilterDirs[(int)(i * inc)];
					}
					var count = pts.Count - maxPts;
					pts.RemoveRange(maxPts, count);
					dirs.RemoveRange(maxPts, count);
					Array.Resize(ref offsetFilterPts, maxPts);
					Array.Resize(ref offsetFilterDirs, maxPts);
				}

				geomResult = this.FitToClouds(geomFit, res.points, res.dirs, offsetFilterPts, offsetFilterDirs, boundedPlane, planarSettings, radialSettings, toyRemover, out invalidReason);
			}
		}
		else //FitToPoints etc.
		{
			// Only inputs that are physical toys contribute; other point reducibles are fitted but
			// not recorded as contributors.
			foreach (var pl in ib.PointReducibles)
			{
				if (pl is PhysicalToy physToy)
				{
					contributors.UnionWith(physToy.GetContributors());
				}
			}

			ib.PointReducibles.GetLimitedSubset(maxPts);

			geomResult = this.FitToPoints(geomFit, ib.PointReducibles, isNominal, boundedPlane, planarSettings, radialSettings, toyRemover, out invalidReason);
		}

		// A failed fit returns before any fit results are written to the parent construction.
		if (geomResult == null)
		{
			return null;
		}

		// Fit points are handed to GDT first, then SetFitResults writes statistics, the error set
		// and the error cloud.
		this.TypedConstruction.SetPointsForGdt(geomFit.points);
		this.SetFitResults(geomFit);
		return geomResult;
	}

	public virtual List<GDTCheckToy> GetDefaultGdtChecks()
	{
		return new List<GDTCheckToy>();
	}

	public virtual Type PrimaryFormCheckType
	{
		get
		{
			return null;
		}
	}

	/// <summary>
	/// Uses the extractor's world points with the values of the parent's last error set as
	/// per-point errors.
	/// </summary>
	private void PushFitInformationForErrorCloud(GeometryExtraction extractor)
	{
		var pts = extractor.extractionPointsInWorld;
		var weights = this.parentConstruction.LastErrorSet?.ErrorList.Select(i => i.Value).ToList();
		ComputeErrorCloudIfNeeded(pts, weights);
	}



	private void PushFitInformationForErrorCloud(List<FitPoint> pts)
	{
		// Only points carrying a probe compensation result are used, taking each projected point
		// and signed distance as the error.
		var probeCompResults = pts.Select(pt => pt.probeCompResult).Where(cr => cr != null).ToList();
		ComputeErrorCloudIfNeeded(probeCompResults.Select(cr => cr.projectedPoint).ToList(), probeCompResults.Select(cr => cr.signedDistance).ToList());
	}

    protected void PushFitInformationForErrorCloud(List<NVector3> pts)
	{
		// Pairs the given points with the values of the parent's last error set; a count mismatch
		// leaves the error cloud empty and invalid.
		var weights = this.parentConstruction.LastErrorSet?.ErrorList.Select(i => i.Value).ToList();
		ComputeErrorCloudIfNeeded(pts, weights);
	}

	private void ComputeErrorCloudIfNeeded(List<NVector3> pts, List<double> errors)
	{
		// Nothing is touched unless the fit error cloud output is enabled on the parent.
		if (!this.parentConstruction.OutputSettings.GetMakeOutput(PrescribedChild.FitErrorCloudOutput))
		{
			return;
		}

		var cld = this.parentConstruction.GetErrorCloudOrAdd();
		cld.Name = Strings.Error_Cloud + " (" + parentConstruction.Name + ")";
		// The cloud is always reset and marked invalid first, and becomes valid only when there is
		// exactly one error per point; a null error list also leaves it empty and invalid.
		cld.Reset();
		cld.Valid = false;

		if (errors?.Count == pts.Count)
		{
			var data = new CloudData(pts, null, errors, null, null, null);
			cld.AddDataInWorld(data);
			cld.Valid = true;
		}
	}



	public override bool AllowOutputType(PrescribedChild type)
	{
		// Both error-cloud style outputs are allowed only when the behavior evaluates to one of
		// the fitting methods.
		if (type == PrescribedChild.FitErrorCloudOutput || type == PrescribedChild.FlatnessPeakValleyWorstCaseCloud)
		{
			return this.EvaluatesToMethod(ConstructionMethod.FitToPoints) || this.EvaluatesToMethod(ConstructionMethod.FitToCloud);
		}
		else
		{
			return base.AllowOutputType(type);
		}
	}
	#endregion Construction

	/// <summary>
	/// An explicit method is returned without checks. In Auto mode, empty or unknown inputs fail at
	/// once; otherwise the available methods are tried in the set's enumeration order, cloud
	/// methods by the precomputed validity and others by validation with forMethodGuess true, and
	/// FitToPoints is only considered after every other method fails. Failure is signalled by
	/// returning Auto with a reason.
	/// </summary>
	private ConstructionMethod PickConstructionMethod(InputBucketContents ib, out string reason)
	{
		reason = null;
		if (this.DesiredConstructionMethod != ConstructionMethod.Auto)
		{
			return this.DesiredConstructionMethod;
		}

		if (ib.AllToys.Count == 0)
		{
			reason = Strings.Insufficient_Data;
			return ConstructionMethod.Auto;
		}

		if (ib.AllToys.OfType<UnknownToy>().Any())
		{
			reason = Strings.Invalid_inputs;
			return ConstructionMethod.Auto;
		}

		// Both cloud validations are computed once here, so the loop can settle the
		// fit-versus-extract choice at whichever cloud method it meets first.
		var cloudValid = this.AvailableConstructionMethods.Contains(ConstructionMethod.FitToCloud) && this.ValidateInputsForConstructionMethod(ConstructionMethod.FitToCloud, ib, false) == null;
		var cloudExValid = this.AvailableConstructionMethods.Contains(ConstructionMethod.ExtractFromCloud) && this.ValidateInputsForConstructionMethod(ConstructionMethod.ExtractFromCloud, ib, false) == null;
		var pointsValid = false;

		foreach (var method in this.AvailableConstructionMethods)
		{
			switch (method)
			{
				case ConstructionMethod.Auto:
					continue;
				case ConstructionMethod.FitToCloud:
				case ConstructionMethod.ExtractFromCloud:
					// When both cloud methods are valid, the choice depends only on whether the
					// parent supplies any filter geometry: with some it extracts, without any it
					// fits.
					if (cloudValid && cloudExValid)
					{
						/* Special Case:
						 * One geometry supports both FitToCloud and ExtractFromCloud.  If both are available, we prefer fitting
						 * to the Hit Test cloud rather than extracting explicit features from the cloud.  (Extraction is often
						 * time-consuming and the full cloud can't be safely displayed).
						 */
						return this.parentConstruction.GetFilterGeometryInOrderOfPreference().Any()
							? ConstructionMethod.ExtractFromCloud
							: ConstructionMethod.FitToCloud;
					}
					else
						if (cloudValid) 
					{ 
						return ConstructionMethod.FitToCloud; 
					}
					else 
						if (cloudExValid)
					{ 
						return ConstructionMethod.ExtractFromCloud; 
					}
					// Neither cloud method fits these inputs; the loop moves on to the next
					// available method.
					break;
				case ConstructionMethod.FitToPoints:
					// FitToPoints is only remembered here and decided after the loop.
					pointsValid = true;
					break;
				default:
					var error = this.ValidateInputsForConstructionMethod(method, ib, true);
					if (error == null)
					{
						return method;
					}

					break;
			}
		} //foreach

		/*  GENERAL CASE:
		 *  We might be able to compute the feature by fitting to points.
		 */
		if ((pointsValid) && (ib.Planes.Count < 2) && (ib.AllToys.Count - ib.Planes.Count - ib.PointReducibles.Count - ib.Clouds.Count == 0))
		{
			//We aren't a behavior that receives planes, or just got one... if FitToPoints is listed as an available method we *probably* don't
			//want to not fit to the point collection, which would happen if they passed us a plane while nothing else in the acceptible inputs.
			if (this is ISingleInputPlanable || ib.Planes.Count == 0)
				return ConstructionMethod.FitToPoints;
		}

		reason = Strings.Invalid_inputs;
		return ConstructionMethod.Auto;
	}

	protected void ConditionActualToMatchNominal(GeometryBase actualGeom)
	{
		// Does nothing unless the parent has a valid nominal with a valid direction and the actual
		// geometry has a valid direction of its own.
		var nominalPhysToy = this.parentConstruction.GetNominal();
		if (nominalPhysToy is not { Valid: true })
		{
			return;
		}

		var nomDepGeom = nominalPhysToy.GetGeometry();

		if (nomDepGeom is IDirection nomDepGeomDir)
		{
			var nomDepDir = nomDepGeomDir.GetDirection();
			if (nomDepDir.IsValid())
			{
				if (actualGeom is IDirection actDir)
				{
					var actualDir = actDir.GetDirection();
					if (actualDir.IsValid())
					{
						actualDir = actDir.GetDirection();
						// The actual direction is reversed when it points away from the nominal by
						// more than 90 degrees. For example nominal (0,0,1) and actual (0,0,-1)
						// are 180 degrees apart, so the actual becomes (0,0,1); exactly 90 degrees
						// is left as is.
						if (actualDir.AngleBetween(nomDepGeomDir.GetDirection()) > 90)
						{
							actDir.ReverseDirection();
						}
					}
				}
			}
		}
	}

	#region counterpart-behavior-methods
	//Counterpart Definitions ALL
	// Below are methods that pair certain construction behaviors.

	//Counterpart Definitions: POINT

	#region Point_Counterparts
	/// <summary>
	/// For each vector group we generate from this behavior (e.g. specific for a Position, magnitude for a Distance,
	/// linearity offsets for a Trajectory), return a list of the ConstructionMethod we should use to generate each
	/// individual point isnide of each of those groups.
	/// </summary>
	public virtual IList<ConstructionMethod> GetCardinalPointConstructionMethodsForPointBehavior()
	{
		// Base returns null; only behaviors that generate point groups override it.
		return null;
	}
	#endregion Point_Counterparts


	//Counterpart Definitions: LINE_LENGTH

	#region Line_Counterparts
	/* None Yet. */
	#endregion Line_Counterparts


	//Counterpart Definitions: PLANE

	#region Plane_Counterparts
	/* None Yet. */
	#endregion Plane_Counterparts


	//Counterpart Definitions: CYLINDER

	#region Cylinder_Counterparts
	/* None Yet. */
	#endregion Cylinder_Counterparts


	//Counterpart Definitions: CONE

	#region Cone_Counterparts
	/* None Yet. */
	#endregion Cone_Counterparts


	//Counterpart Definitions: TourusRing

	#region TourusRing_Counterparts
	/*None Yet*/
	#endregion TourusRing_Counterparts


	//Counterpart Definitions: RAY

	#region Ray_Counterparts
	/* None Yet. */
	#endregion Ray_Counterparts

	#region virtual_functions
	/// <summary>
	/// Attempt to find a nominal object that matches this measured feature.
	/// Uses the target geometry type and the "map" returned by
	/// ConstructionAutoNominalExtractSettings.GetOriginalAndAssociatedActualTypes.
	/// </summary>
	public virtual bool AutoExtractNearbyNominal(GeometryBase actualGeom, MetrologyBuilding bld, IRemoveFromBuilding toyRemover)
	{
		// Base declines; subclasses that support automatic nominals override this, typically via
		// AutoExtractNearbyNominalWorker.
		return false;
	}

	/// <summary>
	/// Basic implementation of AutoExtractNearbyNominal
	/// (The base class version has specific logic to work with fundimentally different geometry bases)
	/// </summary>
	protected bool AutoExtractNearbyNominalWorker(GeometryBase actualGeom, MetrologyBuilding bld)
	{
		// Each guard returns false without side effects: no actual geometry, the building setting
		// off, a nominal already set, the behavior's attempt flag not true, or no CAD toys in the
		// building.
		if (actualGeom == null)
			return false;

		if (!bld.SettingsBucket.AutoExtractNominalGeometryForMeasuredFeatures)
			return false;

		if (this.parentConstruction.GetNominal() != null)
			return false;

		var geomSettings = this.Settings as GeometryConstructionBehaviorSettings;
		if (geomSettings == null || geomSettings.AttemptAutoNominalExtract != true)
			return false;

		//Do nothing unless actual inputs are Instruments and they've been aligned.
		if (this.parentConstruction.GetActualPhysicalToy().GetContributors().Any(contrib => !(contrib is Instrument inst) || inst.HasBeenAligned == false))
			return false;

		var cads = bld.DataNode.GetDescendentToysOfType<CADToy>();

		if (cads.Count == 0)
			return false;

		//Now that we have some valid mappings... lets see if we can find a nearby nominal geom that maps to the actual geom type
		GeometryBase bestMatch = null;
		// Lower scores are better and the search starts at 1e6, so a candidate scoring 1e6 or more
		// never wins; with the strict comparison below, the first CAD wins a tie.
		var bestScore = 1e6;
		CADToy bestMapSource = null;
		NMesh associatedGraphicalMesh = null;
		string nominalName = null;

		foreach (var cad in cads)
		{
			var extractedResult = cad.Model.GetNominalForActualFeature(bld.Converter.BuildingUnits, actualGeom, 0.25d);
			var candidate = extractedResult.Item1;
			if (candidate == null)
				continue;

			var candidateScore = extractedResult.Item2;
			var candidateMesh = extractedResult.Item3;
			var candidateName = extractedResult.Item4;

			if (candidateScore < bestScore)
			{
				bestMapSource = cad;
				bestMatch = candidate;
				bestScore = candidateScore;
				associatedGraphicalMesh = candidateMesh;
				nominalName = candidateName;
			}
		}

		if (bestMatch == null)
			return false;

		//point vs directed prim example: (0, 0, 0), 0.0125, Point vs (0, 0, 0)->(0, 0, -.6370685), .3358108, LineSegment = Good
		//so make our score tolerances for lumping together features pretty low indeed...
		if (!bestMatch.IsEqualWithinTolerance(actualGeom, 0.25d, 15))
			return false;

		var bestMatchPhysToy = MetrologyBuilding.MakePhysicalToyFromGeometryBase(bestMatch);

		//Set graphical mesh (after setting the base geometry)
		bestMatchPhysToy.GraphicalMesh = associatedGraphicalMesh;
		// The mesh is assigned before stretching, so the geometry's extents are stretched to the
		// mesh that is now attached.
		bestMatchPhysToy.GetGeometry().StretchExtentsToFitMesh(associatedGraphicalMesh);

		//Need to tell the extracted geometry where it was extracted from
		bestMatchPhysToy.SetCadModelInfo(bestMapSource, new List<string> { nominalName });
		this.parentConstruction.SetNominal(bestMatchPhysToy);

		//Need to flag the extracted geometry so that we can distinguish it from other results from the original selector
		bestMatchPhysToy.WasExtractedFromCad = true;

		// Done... so don't ever run again.
		geomSettings.AttemptAutoNominalExtract = false;

		return true;
	}
	#endregion virtual_functions
	#endregion counterpart-behavior-methods

	#region Fitting
	//This helper returns a geometry that was fit to a bunch of points.
	private GeometryBase FitToClouds(GeometryFit fit, IList<NVector3> cldPts, IList<NVector3f> cldDirs, IList<double> planarOffsets, IList<double> radialOffsets, Plane projectionPlane, GeometryPlanarSettings planarSettings, GeometryRadialSettings radialSettings, IRemoveFromBuilding toyRemover, out string failureReason)
	{
		// Cloud fits are always treated as actual fits, and outlier rejection runs for both On and
		// Auto.
		GeometryFitHelper.PushDataIntoFit(fit, cldPts, cldDirs, planarOffsets, radialOffsets, projectionPlane);

		var rejectOutliers = (this.TypedSettings.RejectOutliers == GeometryConstructionBehaviorSettings.RejectOutlierSetting.On ||
			this.TypedSettings.RejectOutliers == GeometryConstructionBehaviorSettings.RejectOutlierSetting.Auto);

		return this.DoCommonFitStuff(fit, true, projectionPlane, planarSettings, radialSettings, rejectOutliers, toyRemover, out failureReason);
	}

	//This helper returns a geometry that was fit to a bunch of points.
	private GeometryBase FitToPoints(GeometryFit fit, List<IPointReducible> pts, bool isNominal, Plane projectionPlane, GeometryPlanarSettings planarSettings, GeometryRadialSettings radialSettings, IRemoveFromBuilding toyRemover, out string failureReason)
	{
		// For nominal fits the projection plane is not pushed with the data, and only the On
		// setting enables outlier rejection; isActual becomes the inverse of isNominal.
		GeometryFitHelper.PushDataIntoFit(pts, fit, isNominal ? null : projectionPlane);

		var rejectOutliers = (this.TypedSettings.RejectOutliers == GeometryConstructionBehaviorSettings.RejectOutlierSetting.On);

		return this.DoCommonFitStuff(fit, !isNominal, projectionPlane, planarSettings, radialSettings, rejectOutliers, toyRemover, out failureReason);
	}

	/// <summary>
	/// Order matters: settings are pushed, the planar offset is ignored for actual fits with a
	/// projection plane, subclass fit info is applied, then fitting, outlier rejection, the nominal
	/// flatness check and geometry extraction run. Reasons are set only for actual fits, so a
	/// failed nominal fit returns null with a null reason.
	/// </summary>
	private GeometryBase DoCommonFitStuff(GeometryFit fit, bool isActual, Plane projectionPlane, GeometryPlanarSettings planarSettings, GeometryRadialSettings radialSettings, bool rejectOutliers, IRemoveFromBuilding toyRemover, out string reasonInvalid)
	{
		reasonInvalid = null;

		//Safety-type stuff...
		GeometryFitHelper.PushPlanarSettingsIntoFit(planarSettings, fit);
		GeometryFitHelper.PushRadialSettingsIntoFit(radialSettings, fit);

		if (isActual && projectionPlane != null)
		{
			if (fit is PlanarGeometryFit pfit)
				pfit.IgnorePlanarOffset = true;
		}

		this.SetBehaviorSpecificFitInfo(fit, projectionPlane);

		if (!fit.GuessAndRunFit())
		{
			if (isActual) reasonInvalid = Strings.GeometryFitFailed;
			return null;
		}

		if (rejectOutliers)
		{
			if (!fit.RemoveOutliersFromFitAndUpdateStatistics(this.TypedSettings.OutlierSigma))
			{
				if (isActual) reasonInvalid = Strings.FitFailedAfterOutlierRejection;
				return null;
			}
		}

		GeometryBase geomResult = null;
		if (!isActual)
		{
			// A nominal fit whose worst residual exceeds the tolerance yields null instead of
			// geometry.
			if (fit.GetFitResults().Max > FitComputedNominalTolerance)
			{
				//Discard nominal if our flatness fit resulted in a bowed shape (tol of +-1um)
				return null;
			}
		}

		geomResult = fit.GetGeometryFromParams();

		// Subclass hook run with the final geometry before it is returned; the base does nothing.
		this.PostFitActions(fit, geomResult, projectionPlane);

		return geomResult;
	}

	protected virtual void SetBehaviorSpecificFitInfo(GeometryFit fit, Plane projectionPlane)
	{
		//Now fit may want access to a nominal torus
		var nom = this.parentConstruction.GetNominalOrComputedNominal();
		if (nom != null && nom.Valid)
		{
			if (nom is TorusToy torNom)
			{
				((TorusFit)fit).NominalTorus = torNom.TorusGeom;
			}
		}
	}

	protected virtual void PostFitActions(GeometryFit fit, GeometryBase geomResult, Plane projPlane)
	{
	}

	/// <summary>
	/// Writes the fit's statistics and error set onto the parent, builds the fit-to-points vector
	/// group from the fit points and a fresh geometry from the fit parameters, and refreshes the
	/// error cloud from the fit points.
	/// </summary>
	private void SetFitResults(GeometryFit geomFit)
	{
		this.parentConstruction.ErrorStatistics = geomFit.GetFitResults();
		this.parentConstruction.LastErrorSet = GeometryFitHelper.GetErrorSet(geomFit);
		this.parentConstruction.MakeVectorGroupForFitToPointsIfNeeded(geomFit.points, geomFit.GetGeometryFromParams());
		this.PushFitInformationForErrorCloud(geomFit.points);
	}



	#endregion Fitting

	//Returns a list of the gdt-check defintions that this behavior wants to make available in the GUI.
	public virtual List<Type> ValidGdtCheckTypesForBehavior()
	{
		// Default GDT checks offered for any geometry behavior: the four profile checks;
		// subclasses override to offer more or fewer.
		return new List<Type>() { typeof(GDTCheckLineProfileToy),
								  typeof(GDTCheckSurfaceProfileToy),
								  typeof(GDTCheckCompositeLineProfileToy),
								  typeof(GDTCheckCompositeSurfaceProfileToy)};
	}

	//Returns a list of the gdt-check defintions that all of the GDTBuckets share.
	public static List<Type> ValidGdtCheckTypesForGDTBucketHolders(IEnumerable<IGDTBucket> bucketHolders)
	{
		//Take the intersection of the valid sets for each bucket
		var bucketHolderCount = bucketHolders.Where(b => b != null).ToList();
		if (bucketHolderCount.Count == 0)
		{
			return new List<Type>();
		}

		var types = bucketHolderCount[0].GetValidCheckTypesForGDTBucketHolder();
		for (var i = 1; i < bucketHolderCount.Count; i++)
		{
			types = types.Intersect(bucketHolderCount[i].GetValidCheckTypesForGDTBucketHolder()).ToList();
		}

		return types;
	}

	/// <summary>
	/// virtual member - return false if this behavior doesn't want to be used to drive a GeoDatum
	/// </summary>
	public virtual bool CanBeDatum
	{
		// Base behaviors cannot drive a datum; subclasses that can return true.
		get { return false; }
	}

	protected void AddMaxMinDeviationToCriteria(List<ICriteriaDouble> set)
	{
		// The criterion's nominal is 0 and its actual is null when the parent has no error
		// statistics yet.
		var max = new CriteriaLength(Criteria.MaxMinDeviation) { Nominal = 0, Actual = this.parentConstruction.ErrorStatistics?.MaxMinDeviation };
		set.Add(max);
	}

	/// <summary>
	/// Collects the cloud points inside each bounding box and hands them, with directions and
	/// boundary data where every cloud has them, to the extractor. Directions and boundary data are
	/// only gathered when the common metadata of all clouds has the flag.
	/// </summary>
	private static void FilterToBoundingBoxesAndSetExtractionData(GeometryExtraction extractor, List<BoundingBox> boundingBoxesInWorld, IReadOnlyList<Cloud> clouds)
	{
		//Filtering should be pretty fast for this, and will prevent the extraction from having to iterate through the entire clouds
		var combinedMetadata = clouds.Select(cld => cld.Metadata).ToList().GetCommonMetadata();
		var hasDirections = combinedMetadata.HasFlag(CloudMetadata.HasDirections);
		var hasBoundaryPoints = combinedMetadata.HasFlag(CloudMetadata.HasBoundary);

		var pts = new List<NVector3>();
		var dirs = hasDirections ? new List<NVector3f>() : null;
		var boundaryPts = hasBoundaryPoints ? new List<NVector3>() : null;
		var boundaryDirs = hasBoundaryPoints && hasDirections ? new List<NVector3f>() : null;
		// Without directions the filter direction is invalid, which skips the direction filter
		// below.
		var filterDirection = hasDirections ? extractor.FilterDirection : NVector3.Invalid;

		foreach (var boundBoxInWorld in boundingBoxesInWorld)
		{
			var ptsPerCloud = new List<NVector3>[clouds.Count];
			var dirsPerCloud = hasDirections ? new List<NVector3f>[clouds.Count] : null;
			var boundaryPtsPerCloud = boundaryPts != null ? new List<NVector3>[clouds.Count] : null;
			var boundaryDirsPerCloud = boundaryDirs != null ? new List<NVector3f>[clouds.Count] : null;
			// Clouds are processed in parallel, each iteration writing only its own array slot,
			// and merged afterwards in cloud order so the output order does not depend on thread
			// timing.
			Parallel.For(0, clouds.Count, i =>
			{
				var indices = clouds[i].GetIndicesInWorldBoundingBox(boundBoxInWorld);
				ptsPerCloud[i] = clouds[i].GetPointsInWorldFrame(indices);
				if (dirsPerCloud != null)
				{
					dirsPerCloud[i] = clouds[i].GetDirectionsInWorldFrame(indices);
				}

				if (boundaryPtsPerCloud != null)
				{
					var boundaryIndices = clouds[i].GetBoundaryIndices(indices);
					boundaryPtsPerCloud[i] = clouds[i].GetPointsInWorldFrame(boundaryIndices);
					if (boundaryDirsPerCloud != null)
					{
						boundaryDirsPerCloud[i] = clouds[i].GetDirectionsInWorldFrame(boundaryIndices);
					}
				}

				if (filterDirection.IsValid())
				{
					var dir = filterDirection.ToNVector3f();
					// Keeps points whose directions lie within 90 degrees of the extractor's
					// filter direction, for regular and boundary points alike.
					Cloud.FilterPointsByDirection(dir, ptsPerCloud[i], dirsPerCloud[i], 90.0);
					if (boundaryDirsPerCloud != null && boundaryPtsPerCloud != null)
					{
						Cloud.FilterPointsByDirection(dir, boundaryPtsPerCloud[i], boundaryDirsPerCloud[i], 90.0);
					}
				}
			});

			// Per-box results are appended box after box, cloud after cloud.
			for (var i = 0; i < clouds.Count; i++)
			{
				pts.AddRange(ptsPerCloud[i]);
				dirs?.AddRange(dirsPerCloud[i]);
				boundaryPts?.AddRange(boundaryPtsPerCloud[i]);
				boundaryDirs?.AddRange(boundaryDirsPerCloud[i]);
			}
		}

		extractor.SetData(pts, dirs, boundaryPts, boundaryDirs);
	}

	/// <summary>
	/// Note that this is using the projection plane's nominal BoundedPlane.
	/// </summary>
	protected virtual GeometryExtraction GetGeometryExtraction(PhysicalToy nominal, BoundedPlane _)
	{
		// Base returns null, which makes every nominal fail in ExtractFromCloud and
		// ExtractFromMesh, ending in Strings.Fail.
		return null;
	}

	/// <summary>
	/// When true, ExtractFromCloud first restricts the clouds to points that project onto the
	/// nominal's CAD model.
	/// </summary>
	protected virtual bool FilterCloudToFaces => false;

	protected virtual bool DoSpecialCloudExtractionChecks(PhysicalToy physToy)
	{
		// Returning false skips the nominal, or fails with the cylindric-region message when it is
		// the last one.
		return true;
	}

	/// <summary>
	/// Subclass hook run after a successful extraction, before GDT points are set.
	/// </summary>
	protected virtual void DoCustomPostExtractionSteps(GeometryExtraction extractor, InputBucketContents ib) { }

	/// <summary>
	/// Attempts to extract the input geometry using the input cloud.
	/// </summary>
	/// <remarks>
	/// It can be augmented using the virtual method GetGeometryExtraction.
	/// </remarks>
	protected GeometryBase ExtractFromCloud(InputBucketContents ib, Type expectedNominalGeomType, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, HashSet<INTransform> contributors, out string reasonInvalid)
	{
		// Clouds with any nonzero planar or radial offset are refused before any nominal is tried.
		var hasPlanarOffsets = ib.Clouds.Any(cld => cld.PlanarOffset != 0 || cld.RadialOffset != 0);

		if (hasPlanarOffsets)
		{
			reasonInvalid = Strings.CannotComputeWithNonzeroCloudOffsets;
			return null;
		}


		var plane = ib.Planes.FirstOrDefault();
		var boundedPlane = plane?.BoundedPlaneGeom;
		var extracted = false;
		string extractionFailure = null;

		// Nominals are tried in order of preference; a nominal failing a check is skipped unless
		// it is the last, where that check's message is returned. An empty list skips the loop and
		// ends with Insufficient_Data.
		var allNominalComponentsInOrderOfPreference = this.parentConstruction.GetFilterGeometryInOrderOfPreference();
		var lastIdx = allNominalComponentsInOrderOfPreference.Count - 1;
		GeometryExtraction geomExtraction = null;

		for (var idx = 0; idx < allNominalComponentsInOrderOfPreference.Count; idx++)
		{
			var nominal = allNominalComponentsInOrderOfPreference[idx];
			var nomGeom = nominal.GetGeometry();
			if (nomGeom == null)
			{
				if (idx != lastIdx) //exaust all tolerance too loose errors *before* giving up on this error count
					continue;

				reasonInvalid = Strings.Missing_nominal_geometry;
				return null;
			}

			if (nomGeom.GetType() != expectedNominalGeomType)
			{
				if (idx != lastIdx)
					continue;

				reasonInvalid = Strings.Missing_nominal_geometry;
				return null;
			}


			if (!this.DoSpecialCloudExtractionChecks(nominal))
			{
				if (idx != lastIdx)
					continue;

				reasonInvalid = Strings.Nominal_direction_required_for_cylindric_extraction_region;
				return null;
			}

			geomExtraction = this.GetGeometryExtraction(nominal, boundedPlane);
			if (geomExtraction == null)
			{
				if (idx != lastIdx)
					continue;

				reasonInvalid = Strings.Fail;
				return null;
			}

			// Extraction parameters come from the behavior's cloud extraction settings, and the
			// point cap and outlier sigma are shared with the fitting path.
			this.TypedSettings.CloudExtractionSettings.ApplyToExtractionClassParameters(geomExtraction);
			var outlierRejection = this.TypedSettings.RejectOutliers == GeometryConstructionBehaviorSettings.RejectOutlierSetting.Off || this.TypedSettings.RejectOutliers == GeometryConstructionBehaviorSettings.RejectOutlierSetting.On;
			geomExtraction.RejectOutliers = outlierRejection;
			geomExtraction.MaxPointCountInFit = this.TypedSettings.MaxPointsToUse;
			geomExtraction.OutlierSigmaTolerance = this.TypedSettings.OutlierSigma;

			IBaseGeometryConstructionCloudExtractionSettings cloudExtractionSettings;
			CloudDataset filteredCloudData = null;
			var performedSurfaceFilter = false;
			// Face filtering applies only when enabled and the nominal has a CAD model that the
			// clouds project onto; otherwise the clouds are cut to the extractor's bounding boxes.
			if (this.FilterCloudToFaces)
			{
				cloudExtractionSettings = ((GeometryConstructionBehaviorSettings)this.Settings).CloudExtractionSettings;
				performedSurfaceFilter = this.DoFaceFilterForBehavior(cloudExtractionSettings, nominal, ib.Clouds, out filteredCloudData);
			}

			if (performedSurfaceFilter)
			{
				List<NVector3> filteredBoundaryPoints = null;
				List<NVector3f> filteredBoundaryDirs = null;
				// Boundary indices refer to positions in the filtered point list, so boundary
				// points and directions are picked out of the filtered data.
				if (filteredCloudData!.BoundaryIndices is not null)
				{
					filteredBoundaryPoints = filteredCloudData.BoundaryIndices.Select(boundaryIdx => filteredCloudData.Points[boundaryIdx]).ToList();
					if (filteredCloudData.Directions is not null)
					{
						filteredBoundaryDirs = filteredCloudData.BoundaryIndices.Select(boundaryIdx => filteredCloudData.Directions[boundaryIdx]).ToList();
					}
				}

				geomExtraction.SetData(filteredCloudData.Points, filteredCloudData.Directions, filteredBoundaryPoints, filteredBoundaryDirs);
			}
			else
			{
				var boundingBoxes = geomExtraction.GetBoundingBoxesInWorld();
				FilterToBoundingBoxesAndSetExtractionData(geomExtraction, boundingBoxes, ib.Clouds);
			}

			extracted = geomExtraction.ExtractGeometry();

			// After a successful extraction of a surface geometry, the points are mapped from the
			// nominal geometry's frame to world, areal-filtered against the extracted geometry,
			// and extracted again from the filtered points; otherwise any previous surface filter
			// cloud is removed.
			if (extracted && this.GeometryType is ISurfaceGeometry && this.TypedSettings.SurfaceFiltering != GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Off)
			{
				var nomPts = geomExtraction.pointsInNominalGeom.MapPointsToWorld(nominal.GetGeometry().Frame, true);
				var resfilt = this.DoArealSurfaceFiltering(nomPts, geomExtraction.pointDirections, geomExtraction.extractedGeometryInWorld, toyRemover, cancellationToken);
				if (!resfilt.success)
				{
					reasonInvalid = resfilt.reason;
					return null;
				}

				//need to viaduct the new filter cloud back into this...
				geomExtraction.SetData(resfilt.points, geomExtraction.pointDirections, null, null);
				extracted = geomExtraction.ExtractGeometry();
			}
			else
			{
				this.parentConstruction.DeleteSurfaceFilterCloud(PrescribedChild.SurfaceFilterCloud, toyRemover);
			}

			// Runs for every nominal attempted, whether or not it extracted.
			this.TypedSettings.CloudExtractionSettings.ReviewExtractionClassResults(geomExtraction);

			if (extracted)
			{
				break; //Extracted correctly
			}

			//figure out why it failed...
			switch (geomExtraction.ReasonForExtractFailure)
			{
				case GeometryExtraction.ExtractFailureReason.SizeMismatch:
					extractionFailure = Strings.Actual_vs_Nominal_Size_Check_Failed;
					break;
			}
		}//loop nominals

		// Diagnostics come from the last extractor attempted, successful or not; with no extractor
		// all four diagnostic outputs are deleted.
		this.PopulateOrDeleteExtractionDiagnostics(geomExtraction, toyRemover);
		if (!extracted)
		{
			reasonInvalid = extractionFailure ?? Strings.Insufficient_Data;
			return null;
		}

		// Contributors are added only after a successful extraction.
		if (plane != null)
		{
			contributors.UnionWith(plane.GetContributors());
		}

		foreach (var cloud in ib.Clouds)
		{
			contributors.UnionWith(cloud.GetContributors());
		}

		// Statistics, error set and error cloud all come from the successful extractor, before the
		// subclass hook and GDT points.
		this.parentConstruction.ErrorStatistics = geomExtraction.extractionResults;
		this.parentConstruction.LastErrorSet = GeometryFitHelper.GetErrorSet(geomExtraction.extractionFitErrors);
		this.PushFitInformationForErrorCloud(geomExtraction);
		this.DoCustomPostExtractionSteps(geomExtraction, ib);

		this.TypedConstruction.SetExtractionPointsAndDirsForGDT(geomExtraction.extractionPointsInWorldForGDT, geomExtraction.extractionDirsInWorldForGDT);

		reasonInvalid = null;
		return geomExtraction.extractedGeometryInWorld;
	}

	/// <summary>
	/// Attempts to extract the input geometry using the input mesh.
	/// </summary>
	/// <remarks>
	/// It can be augmented using the virtual method GetGeometryExtraction.
	/// </remarks>
	protected GeometryBase ExtractFromMesh(InputBucketContents ib, Type expectedNominalGeomType, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, HashSet<INTransform> contributors, out string reasonInvalid)
	{
		var plane = ib.Planes.FirstOrDefault();
		var boundedPlane = plane?.BoundedPlaneGeom;
		var extracted = false;
		string extractionFailure = null;
		var allNominalComponentsInOrderOfPreference = this.parentConstruction.GetFilterGeometryInOrderOfPreference();
		var lastIdx = allNominalComponentsInOrderOfPreference.Count - 1;
		GeometryExtraction geomExtraction = null;
		for (var idx = 0; idx < allNominalComponentsInOrderOfPreference.Count; idx++)
		{
			var nominal = allNominalComponentsInOrderOfPreference[idx];
			var nomGeom = nominal.GetGeometry();

			if (nomGeom == null)
			{
				if (idx != lastIdx) //exaust all tolerance too loose errors *before* giving up on this error count
					continue;
				reasonInvalid = Strings.Missing_nominal_geometry;
				return null;
			}

			if (nomGeom.GetType() != expectedNominalGeomType)
			{
				if (idx != lastIdx)
					continue;
				reasonInvalid = Strings.Missing_nominal_geometry;
				return null;
			}

			geomExtraction = this.GetGeometryExtraction(nominal, boundedPlane);
			if (geomExtraction == null)
			{
				if (idx != lastIdx)
					continue;
				reasonInvalid = Strings.Fail;
				return null;
			}

			this.TypedSettings.MeshExtractionSettings?.ApplyToExtractionClassParameters(geomExtraction);
			var outlierRejection = this.TypedSettings.RejectOutliers == GeometryConstructionBehaviorSettings.RejectOutlierSetting.Off || this.TypedSettings.RejectOutliers == GeometryConstructionBehaviorSettings.RejectOutlierSetting.On;
			geomExtraction.RejectOutliers = outlierRejection;
			geomExtraction.MaxPointCountInFit = this.TypedSettings.MaxPointsToUse;
			geomExtraction.OutlierSigmaTolerance = this.TypedSettings.OutlierSigma;

			// Rebuilt for each nominal, since the extractor filters the merged mesh for its own
			// nominal.
			var meshInWorldFrame = new NMesh();
			foreach (var meshToy in ib.Meshes)
			{
				contributors.UnionWith(meshToy.GetContributors());
				meshInWorldFrame.Append(meshToy.GetMeshDataInWorld(), true);
			}

			// The filtered mesh stays on the extractor, so PopulateOrDeleteExtractionDiagnostics
			// can show it as the extraction mesh.
			geomExtraction.mesh = geomExtraction.GetFilteredExtractionMesh(meshInWorldFrame);
			extracted = geomExtraction.ExtractGeometry();

			if (extracted && this.GeometryType is ISurfaceGeometry && this.TypedSettings.SurfaceFiltering != GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Off)
			{
				var nomPts = geomExtraction.pointsInNominalGeom.MapPointsToWorld(nominal.GetGeometry().Frame, true);
				var resfilt = this.DoArealSurfaceFiltering(nomPts, geomExtraction.pointDirections, geomExtraction.extractedGeometryInWorld, toyRemover, cancellationToken);
				if (!resfilt.success)
				{
					reasonInvalid = Strings.FitFailedAfterSurfaceFiltering;
					return null;
				}

				//need to viaduct the new filter cloud back into this...
				geomExtraction.SetData(resfilt.points, geomExtraction.pointDirections, null, null);
				extracted = geomExtraction.ExtractGeometry();
			}
			else
			{
				this.parentConstruction.DeleteSurfaceFilterCloud(PrescribedChild.SurfaceFilterCloud, toyRemover);
			}

			// Results are reviewed with the cloud extraction settings here too, even though
			// parameters were applied from the mesh settings.
			this.TypedSettings.CloudExtractionSettings.ReviewExtractionClassResults(geomExtraction);

			if (extracted)
			{
				break; //Extracted correctly
			}

			//figure out why it failed...
			switch (geomExtraction.ReasonForExtractFailure)
			{
				case GeometryExtraction.ExtractFailureReason.SizeMismatch:
					extractionFailure = Strings.Actual_vs_Nominal_Size_Check_Failed;
					break;
			}
		}//loop nominals

		this.PopulateOrDeleteExtractionDiagnostics(geomExtraction, toyRemover);
		if (!extracted)
		{
			reasonInvalid = extractionFailure ?? Strings.Insufficient_Data;
			return null;
		}

		this.parentConstruction.ErrorStatistics = geomExtraction.extractionResults;
		this.parentConstruction.LastErrorSet = GeometryFitHelper.GetErrorSet(geomExtraction.extractionFitErrors);
		if (plane != null)
		{
			contributors.UnionWith(plane.GetContributors());
		}

		this.DoCustomPostExtractionSteps(geomExtraction, ib);

		this.TypedConstruction.SetExtractionPointsAndDirsForGDT(geomExtraction.extractionPointsInWorldForGDT, geomExtraction.extractionDirsInWorldForGDT);

		reasonInvalid = null;
		return geomExtraction.extractedGeometryInWorld;
	}

	/// <summary>
	/// Projects the points onto the reference geometry, runs the Gaussian areal filter on measured
	/// points, projected points and normals using the critical wavelength, and returns the kept
	/// points, directions and their indices in the input. On success the surface filter cloud is
	/// replaced and the reason is an empty string.
	/// </summary>
	private (bool success, List<NVector3> points, List<NVector3f> dirs, List<int> indices, string reason) DoArealSurfaceFiltering(List<NVector3> dataPoints, List<NVector3f> dataDirs, GeometryBase refGeometry, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken)
	{
		var projTask = new ProjectionTask(new List<IProjectionTarget> { refGeometry }, null, null);
		var projSuceeded = projTask.DoProjection(dataPoints, dataDirs, null, null, null);

		if (!projSuceeded)
		{
			this.parentConstruction.DeleteSurfaceFilterCloud(PrescribedChild.SurfaceFilterCloud, toyRemover);
			return (false, null, null, null, Strings.Point_Projection_Failed);
		}

		var nominalPoints = ListExtensions.CreateListWithSize<NVector3>(projTask.Results.Count);
		var nominalSurfaceNormals = ListExtensions.CreateListWithSize<NVector3>(projTask.Results.Count);
		var measuredPoints = ListExtensions.CreateListWithSize<NVector3>(projTask.Results.Count);

		// Each iteration writes a distinct index of lists created at full size, so the three lists
		// can be filled in parallel.
		Parallel.For(0, projTask.Results.Count, i =>
		   {
			   measuredPoints[i] = projTask.Results[i].PointToProject;
			   nominalSurfaceNormals[i] = projTask.Results[i].Normal;
			   nominalPoints[i] = projTask.Results[i].ProjectedPoint;
		   });

		List<NVector3> filteredPoints;
		List<NVector3f> filteredDirs;
		List<int> indices;
		bool hasExcursions;
		string errorMessage;
		try
		{
			var sf = SurfaceFilteringProviderInstance.SurfaceFilteringProvider;
			(filteredPoints, filteredDirs, indices, hasExcursions, errorMessage) = sf.GaussianFilterForArealScans(nominalPoints, nominalSurfaceNormals, measuredPoints, this.TypedSettings.CriticalWavelength, true, true, cancellationToken);
		}
		catch (Exception e)
		{
			// An exception removes the surface filter cloud, while a returned error message below
			// leaves it in place.
			logger.Error("Surface Filter failed: " + e.Message);
			this.parentConstruction.DeleteSurfaceFilterCloud(PrescribedChild.SurfaceFilterCloud, toyRemover);
			return (false, null, null, null, Strings.FitFailedAfterSurfaceFiltering);
		}

		if (!string.IsNullOrEmpty(errorMessage))
		{
			return (false, null, null, null, errorMessage);
		}

		// A notification is queued on every successful filter; hasExcursions is passed to it.
		this.ShowCriticalWavelengthWarning(hasExcursions);
		// The cloud is cleared before new data is added, so it holds only this run's filtered
		// points.
		this.parentConstruction.GetSurfaceFilterCloudOrAdd(PrescribedChild.SurfaceFilterCloud).Clear();
		this.parentConstruction.GetSurfaceFilterCloudOrAdd(PrescribedChild.SurfaceFilterCloud).AddDataInCloud(new CloudData(filteredPoints, filteredDirs, null, null, null, null));

		return (true, filteredPoints, filteredDirs, indices, string.Empty);
	}

	private void ResetOrMakeExtractionCloud(PrescribedChild pcId)
	{
		// Creates the child cloud if needed, empties it and resets its transform to identity, so
		// data later added in cloud coordinates gets no placement of its own.
		var cld = this.parentConstruction.GetFeatureExtractionCloudOrAdd(pcId);
		cld.Clear();
		cld.Transform = new NTransform(); // this is for the orange skeleton to show correctly...
	}

	private void ResetOrMakeExtractionMesh()
	{
		var mesh = this.parentConstruction.GetFeatureExtractionMeshOrAdd();
		mesh.Clear();
		mesh.Transform = new NTransform();
	}

	private void PopulateOrDeleteExtractionDiagnostics(GeometryExtraction extractor, IRemoveFromBuilding toyRemover)
	{
		// Each of the four diagnostics is filled when the extractor produced that data and deleted
		// otherwise. Data is appended, relying on BuildIt having cleared these outputs for the
		// extraction methods.
		if (extractor is { extractionPointsInWorld: not null })
		{
			var data = new CloudData(extractor.extractionPointsInWorld, extractor.extractionDirsInWorld, null, null, null, null);
			this.parentConstruction.GetFeatureExtractionCloudOrAdd(PrescribedChild.AcceptedPointsCloud).AddDataInCloud(data);
		}
		else
		{
			this.parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.AcceptedPointsCloud, toyRemover);
		}

		if (extractor is { mesh: not null })
		{
			this.parentConstruction.GetFeatureExtractionMeshOrAdd().SetMeshDataInWorld(extractor.mesh);
		}
		else
		{
			this.parentConstruction.DeleteFeatureExtractionMesh(toyRemover);
		}

		if (extractor is { ringBandPointsInWorld: not null })
		{
			var data = new CloudData(extractor.ringBandPointsInWorld, extractor.ringBandDirsInWorld, null, null, null, null);
			this.parentConstruction.GetFeatureExtractionCloudOrAdd(PrescribedChild.BandedTolCloud).AddDataInCloud(data);
		}
		else
		{
			this.parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.BandedTolCloud, toyRemover);
		}

		if (extractor is { bestFitPointsInWorld: not null })
		{
			var data = new CloudData(extractor.bestFitPointsInWorld, extractor.bestFitDirsInWorld, null, null, null, null);
			this.parentConstruction.GetFeatureExtractionCloudOrAdd(PrescribedChild.ExtremaEvaluationCloud).AddDataInCloud(data);
		}
		else
		{
			this.parentConstruction.DeleteFeatureExtractionCloud(PrescribedChild.ExtremaEvaluationCloud, toyRemover);
		}
	}

	private void ShowCriticalWavelengthWarning(bool showMessage)
	{
		var building = this.parentConstruction.GetBuilding();
		// The warning is built and queued on every call; showMessage is passed negated as the
		// message's last argument.
		var msg = new GeneralMessage(string.Format(Strings.Surface_Filter_Warning, this.parentConstruction.Name), TimeSpan.Zero, false, this.parentConstruction, !showMessage);
		building.AddNotificationToQueue(msg);
	}

	/// <summary>
	/// Keeps only cloud points that project onto the nominal's CAD model within the extraction
	/// tolerance, edge distance and point cap, returning false when there is no CAD model or
	/// projection fails. Boundary membership is remapped from each result's source cloud and index
	/// to its position in the filtered list; for example if result 5 came from index 42 of cloud 1
	/// and that index is a boundary point, 5 is added.
	/// </summary>
	private bool DoFaceFilterForBehavior(IBaseGeometryConstructionCloudExtractionSettings cloudExtractionSettings, PhysicalToy nominalToy, List<Cloud> clouds, out CloudDataset filteredCloudData)
	{
		filteredCloudData = null;
		var cadToy = nominalToy.GetCADToy();
		if (cadToy == null)
		{
			return false;
		}

		var settings = new ProjectionSettings(0, cloudExtractionSettings.Tolerance, true, cloudExtractionSettings.EdgeFilterDistance, cloudExtractionSettings.MaxPointCount);
		var task = new ProjectionTask(new List<IProjectionTarget> { cadToy }, settings, null);
		if (!task.DoProjection(null, null, null, clouds, null))
		{
			return false;
		}

		// Directions and boundary indices are produced only when every input cloud has them.
		var allHaveDirections = clouds.All(cld => cld.Metadata.HasFlag(CloudMetadata.HasDirections));
		var hasBoundaryPoints = clouds.All(cld => cld.Metadata.HasFlag(CloudMetadata.HasBoundary));
		filteredCloudData = new CloudDataset { Points = task.Results.Select(res => res.PointToProject).ToList() };
		if (allHaveDirections)
		{
			filteredCloudData.Directions = task.Results.Select(res => res.DirToProjectPartToInst).ToList();
		}

		if (hasBoundaryPoints)
		{
			filteredCloudData.BoundaryIndices = new HashSet<int>();
			for (var i = 0; i < task.Results.Count; i++)
			{
				var res = task.Results[i];
				var cldIdx = res.ProjectionSourceIndex;
				var inCldIdx = res.IndexInCloud;
				if (clouds[cldIdx].GetAllBoundaryIndicesAsReference().Contains(inCldIdx))
				{
					filteredCloudData.BoundaryIndices.Add(i);
				}
			}
		}

		return true;
	}
}
#endregion
