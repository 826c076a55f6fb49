using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GARSALIA.Data.Metrology
{
	[Blur("AlignmentFeaturePoints", 2)]
	public partial class AlignmentFeaturePoints : AlignmentBehavior
	{
		/// <summary>
		/// The constraint state of the last solve. It is serialized as part of this object, so new
		/// values should be appended at the end.
		/// </summary>
		public enum ConstraintSituation
		{
			Unknown,            // either not solved, or we don't know what the situation is
			Unconstrained,      // the system has nothing to constrain it at any transformations
			UnderConstrained,   // the system has at least one degree of freedom not constrained
			ExactlyConstrained, // the system has removed all degrees of freedom with no redundancy
			OverConstrained,    // the system has removed all degrees of freedom with some redundancy
			RedundancyDetected,   // too many initial constraints and the iteration converged to a local minimum instead of the global minimum
			SolverFailed,        // Unknown cause
			MarginallyUnderconstrained,
			WeaklyConstrained,
			Underconstrained = UnderConstrained,
			Constrained = ExactlyConstrained,
			Overconstrained = OverConstrained,
			Aligned = ExactlyConstrained,
			AlignedToAnywhere = OverConstrained,
			Indeterminate = Unknown,
			Underconstrained_LooksLikeOverThere = UnderConstrained,
		};

		/// <summary>
		/// Set by Fail and by IterateAlignment. The iteration reads it to decide whether to keep
		/// refining.
		/// </summary>
		public ConstraintSituation LastConstraintSituation { get; private set; }

		public override string DescriptiveName => Strings.RPS_Alignment;
		public StatisticsDouble LastFitStatsX { get; set; }
		public StatisticsDouble LastFitStatsY { get; set; }
		public StatisticsDouble LastFitStatsZ { get; set; }
		public StatisticsDouble LastFitStatsMag { get; set; }

		// LastWorstPoint doesn't actually correspond to the worst fit point used in the final solve per se.  It's
		// the point which has a construction which has the single greatest positional deviation from its ideal
		// location AFTER the calculated feature point transform
		public double? LastWorstPointDeviation { get; set; }
		public Construction LastWorstPoint { get; set; }

		public override void Serialize(BlurSerializer s)
		{
			base.Serialize(s);
			s.Write(LastConstraintSituation);
			s.Write(LastFitStatsX);
			s.Write(LastFitStatsY);
			s.Write(LastFitStatsZ);
			s.Write(LastFitStatsMag);
			s.Write(LastWorstPointDeviation);
			s.Write(LastWorstPoint);
		}
		protected AlignmentFeaturePoints(BlurSerializer s) : base(s)
		{
			LastConstraintSituation = s.Read<ConstraintSituation>();
			// Schema 1 added the fit statistics and schema 2 added the worst point. Older files
			// leave these null.
			if(s.GetSavedSchema<AlignmentFeaturePoints>(this) > 0)
			{
				LastFitStatsX = (StatisticsDouble)s.ReadObject();
				LastFitStatsY = (StatisticsDouble)s.ReadObject();
				LastFitStatsZ = (StatisticsDouble)s.ReadObject();
				LastFitStatsMag = (StatisticsDouble)s.ReadObject();
			}

			if(s.GetSavedSchema<AlignmentFeaturePoints>(this) > 1)
			{
				LastWorstPointDeviation = s.ReadNullable<double>();
				LastWorstPoint = (Construction)s.ReadObject();
			}
		}

		/// <summary>
		/// Used by forms to create a default operation
		/// </summary>
		public AlignmentFeaturePoints()
		{
			Settings = new AlignmentFeaturePointsSettings();
		}

		AlignmentFeaturePointsSettings TypedSettings => (AlignmentFeaturePointsSettings)Settings;

		public override void MakeInputContainers(Alignment align)
		{
			align.GetPrescribedChildsToyOrAdd(PrescribedChild.Alignment_Input);
		}

		/// <summary>
		/// Records SolverFailed so the failure persists in LastConstraintSituation.
		/// </summary>
		private (NScalingTransform computedTransform, Dictionary<Instrument, NTransform> computedInstrumentTransforms, string errors) Fail()
		{
			LastConstraintSituation = ConstraintSituation.SolverFailed;
			return (null, null, Strings.Failed_to_compute_alignment);
		}

		// We're outside of the fitting engine, but calculate the worst point deviation for information to the user (i.e. - informational only)
		private void DetermineWorstPointDeviationFromNormalAxis(Alignment align, NScalingTransform alignmentTransform)
		{
			// Only point constructions are considered, meaning those with point behavior or an
			// actual point toy. Non-construction children become null and are filtered out.
			List<Construction> constructions = align.GetActualInputBucket(false)?.Children
				?.Select(c => c.Data as Construction).
				Where(con => con?.Behavior is PointBehavior || con?.GetActualPhysicalToy() is PointToy)
				.ToList<Construction>();
				
			if(constructions == null || constructions.Count == 0)
			{
				return;
			}

			var instTransforms = GetPendingInstrumentTransforms(align, alignmentTransform);

			foreach(var con in constructions)
			{
				PointToy nomPoint = con.GetNominalOrComputedNominal() as PointToy;

				PointToy actPoint = GetActualPointAdjustedForPendingMovement(con.GetActualPhysicalToy() as PointToy, instTransforms);

				if(nomPoint != null && actPoint != null)
				{
					double distFromAxis;
					// With a valid nominal normal, deviation is measured perpendicular to the
					// normal axis. Otherwise the point falls back to its target.
					if(nomPoint.Normal.IsValid())
					{
						distFromAxis = actPoint.Point.DistanceFromAxisToPointGivenStartAndDirection(nomPoint.Point, nomPoint.Normal);
					}
					else
					{
						TargetToy targetContributor = con.GetInputBucket().GetDirectChildToysOfType<TargetToy>().FirstOrDefault();
						if(targetContributor == null)
						{
							// Points with neither a normal nor a target are skipped.
							continue;
						}

						// The target is moved by the pending alignment, as the actual point is above.
						var movedTarget = (TargetToy)GetActualPointAdjustedForPendingMovement(targetContributor, instTransforms);
						var distToTarget = nomPoint.GetProximityToFeature(movedTarget, false);
						distFromAxis = distToTarget ?? nomPoint.Point.Distance(movedTarget.Point);
					}

					// The running maximum only grows here. A value left from a previous run is
					// kept unless it is exceeded.
					if(LastWorstPointDeviation == null || (distFromAxis > LastWorstPointDeviation.Value))
					{
						LastWorstPointDeviation = distFromAxis;
						LastWorstPoint = con;
					}
				}
			}
		}

		/// <summary>
		/// Every instrument gets its own copy of the same alignment transform, so transforming one
		/// entry cannot change the others.
		/// </summary>
		private Dictionary<INTransform, NTransform> GetPendingInstrumentTransforms(Alignment align, NScalingTransform alignmentTransform)
		{
			Dictionary<INTransform, NTransform> instTransforms = new Dictionary<INTransform, NTransform>();

			foreach(var inst in align.GetInstruments())
			{
				NScalingTransform instSpecificTrans = alignmentTransform;
				instSpecificTrans = new NScalingTransform(instSpecificTrans);

				instTransforms.Add(inst, instSpecificTrans);
			}

			return instTransforms;
		}

		// We performed the alignment; however, we will not cause a move for interim measurements until the next move external to the alignment.  Some of the physical
		// measurements, however, may have been moved for other reasons.
		private static PointToy GetActualPointAdjustedForPendingMovement(PointToy actual, Dictionary<INTransform, NTransform> pendingTransforms)
		{
			if(actual == null || pendingTransforms == null || pendingTransforms.Count == 0)
			{
				return actual;
			}

			// The point only moves when all its contributors share one transform. Null or identity
			// leaves the point as measured.
			var instTransform = actual.GetCommonTransformFromAllContributors(pendingTransforms);
			if(instTransform == null || instTransform.IsIdentity())
			{
				return actual;
			}

			// A copy is transformed so the stored actual measurement is never altered.
			PointToy actBumpedToNominal = actual.MakeCopy();
			actBumpedToNominal.TransformToy(instTransform);
			return actBumpedToNominal;
		}

		/// <summary>
		/// Returns a per-axis weight mask. A 1 means the feature constrains that axis. For example,
		/// a point with a normal mostly along Z gives (0,0,1), and a circle with its axis along Z
		/// gives (1,1,0).
		/// </summary>
		public static NVector3 EvaluateDegreesOfFreedom(FrameToy frameOfReference, Construction constructionToConsider)
		{
			PhysicalToy nomToy = constructionToConsider.GetNominalOrComputedNominal();
			if(nomToy == null)
			{
				// With no nominal, the result is an all-zero vector.
				return new NVector3();
			}

			NVector3 normalDirection;
			NVector3 sd1;
			double sd2;

			switch(nomToy)
			{
				case PointToy pt:
					{
						normalDirection = pt.Normal;
						if(!normalDirection.IsValid())
						{
							return new NVector3(1); // If we don't know the normal direction, we have to treat it as having all degrees of freedom.
						}

						sd1 = new NVector3();
						sd2 = 1; 
						break;
					}

				case CircleToy circ:
					{
						normalDirection = circ.GetDirection();
						sd1 = new NVector3(1);
						sd2 = 0;
						break;
					}

				case SlotToy slot:
					{
						normalDirection = slot.SlotGeom.Frame.GetYAxis();
						sd1 = new NVector3();
						sd2 = 1;
						break;
					}

				default:
					{
						return new NVector3(1); // Unknown type - apply all degrees of freedom		
					}
			}

			if(frameOfReference != null)
			{
				// The normal is brought into the frame's local coordinates through the inverse
				// rotation, so the dominant axis is picked relative to that frame.
				normalDirection = (!frameOfReference.Transform).MultiplyRot(normalDirection);
			}

			// If no component dominates within the tolerance of 20, the result is None.
			var dominantDof = normalDirection.GetDominantComponent(20);
			if(dominantDof == NVector3.Component.None)
			{
				return new NVector3(1); // Apply all degrees of freedom since the axis is nondirectional relative to this coordinate system
			}

			sd1 = sd1.SetComponent(dominantDof, sd2);
			return sd1; 
		}

		/// <summary>
		/// A robustness below this value means the constraints are redundant, so the fit converged
		/// to a local minimum.
		/// </summary>
		const double ROBUSTNESS_FACTOR_TOLERANCE = 0.0001;

		// IterateAlignment
		private bool IterateAlignment(BestFitPointsToPoints bft, List<Plane> planes, ref NScalingTransform cumulativeTransform,
									  out ErrorSet bestErrorSet, out (StatisticsDouble, StatisticsDouble, StatisticsDouble, StatisticsDouble) bestFitComponentResults)
		{
			// if there's a pathalogical case determining the best fit, just approximate by using the innitial transformation
			bestErrorSet = BestFitPointsHelper.GetErrorSetFromFit(bft);
			// These values are the result if the first fit already triggers a stop.
			bestFitComponentResults = bft.GetStatisticsByComponent(false);

			List<NScalingTransform> priorTransforms = new List<NScalingTransform>(40);
			List<(StatisticsDouble, StatisticsDouble, StatisticsDouble, StatisticsDouble)> priorFitComponentResults = new List<(StatisticsDouble, StatisticsDouble, StatisticsDouble, StatisticsDouble)>(40);
			List<ErrorSet> priorErrorSets = new List<ErrorSet>(40);

			while(true)
			{
				// A failed solve returns false. The cumulative transform keeps whatever was
				// already applied.
				if(!bft.RunFit(default(CancellationToken)))
				{
					return false; // failed to solve
				}

				// check for unconstrained and redundant convergence
				if((LastConstraintSituation != ConstraintSituation.UnderConstrained) && (LastConstraintSituation != ConstraintSituation.Unconstrained))
				{
					double? curRobustness = bft.GetRobustness();
					if((curRobustness != null) && (curRobustness < ROBUSTNESS_FACTOR_TOLERANCE))
					{
						LastConstraintSituation = ConstraintSituation.RedundancyDetected;
					}
				}

				// if certain constraint situations occurred then we shouldn't iterate the alignment
				if((LastConstraintSituation == ConstraintSituation.RedundancyDetected) || (LastConstraintSituation == ConstraintSituation.UnderConstrained)
					|| (LastConstraintSituation == ConstraintSituation.Unconstrained))
				{
					break;
				}

				// This is captured before ApplyTransformAndResetFit so the identity check sees
				// only this stage's increment.
				var stageTransformation = bft.trans;

				ApplyTransformAndResetFit(bft, ref cumulativeTransform, planes);

				bestErrorSet = BestFitPointsHelper.GetErrorSetFromFit(bft);
				bestFitComponentResults = bft.GetStatisticsByComponent(false);

				priorFitComponentResults.Add(bestFitComponentResults);
				priorErrorSets.Add(bestErrorSet);
				priorTransforms.Add(cumulativeTransform);

				// if the transformation stopped getting better then we've reached a stopping point
				if(stageTransformation.IsIdentity())
				{
					break;
				}

				if(LastConstraintSituation != ConstraintSituation.Unconstrained)
				{
					// if we can't possibly select the best then continue
					if(priorFitComponentResults.Count != 40)
					{
						continue;
					}

					// if we've stopped improving try to find an earlier solution which was better
					Int32 minIx = 0;
					Double minRms = priorFitComponentResults[0].Item4.Rms;
					for(int i = 1; i < 40; i++)
					{
						var rms = priorFitComponentResults[i].Item4.Rms;
						if(rms < minRms)
						{
							minRms = rms;
							minIx = i;
						}
					}

					bestFitComponentResults = priorFitComponentResults[minIx];
					bestErrorSet = priorErrorSets[minIx];
					cumulativeTransform = priorTransforms[minIx];
				}

				// Without the 40-stage check, any stage that is not converged and not continuing
				// ends the loop here.
				break;
			}
			return true;
		}

		private static void ApplyTransformAndResetFit(BestFitPointsToPoints bft, ref NScalingTransform cumulativeTransform, List<Plane> planes)
		{
			// The stage transform is composed ahead of the cumulative one and then normalized, so
			// repeated products do not drift.
			cumulativeTransform = bft.trans * (cumulativeTransform);
			cumulativeTransform.Normalize();

			for(int i = 0; i < bft.points.Count; i++)
			{
				BestFitPoint pt = bft.points[i];
				// The transformed actuals become the new actuals. Nominals with a plane are
				// re-projected onto it, so a surface point slides along its plane instead of being
				// pulled to a fixed location.
				pt.actual = pt.actualXFormed;

				// planes must be index-aligned with bft.points, with null for points that are not
				// on a plane.
				var planeRef = planes[i];
				if(planeRef != null)
				{
					pt.nominal = planeRef.ProjectPointToPlane(pt.actual);
				}
			}
		}

		private WeightToyVector InitializeWeightToy(Alignment align, CubbyToyPair constructionCt)
		{
			var frameOfRef = align.GetFrameOfReference();

			// When the setting is off, every component gets full weight.
			NVector3 feat7DOF = TypedSettings.DefaultInputWeightComponentsToDOF ? EvaluateDegreesOfFreedom(frameOfRef, (Construction)constructionCt.toy) : new NVector3(1);

			WeightToyVector wt = new WeightToyVector(align, 1, feat7DOF) { Name = constructionCt.toy.GetToy().Name + " + weight" };
			Cubby wtCt = new Cubby(wt, 0);

			// The weight toy is stored as a child of the construction's cubby and renamed if its
			// name clashes.
			constructionCt.cubby.AddChildAugmentToyNameIfNeeded(wtCt);
			return wt;
		}

		private static void IgnoreIfOrthogonal(bool isHeld, NVector3.Component component, NVector3 normalDirection, ref NVector3 weight, ref int numDofContributors)
		{
			if(!isHeld)
			{
				return;
			}

			var dir = NVector3.GetAxisVector(component);
			// An axis exactly perpendicular to the normal gets zero weight and does not count as a
			// contributor, because a move along it does not change the deviation.
			if(normalDirection.AngleBetweenIgnoreSign(dir).IsEqualWithinTolerance(90, 1e-14))
			{
				weight = weight.SetComponent(component, 0);
				return;
			}

			numDofContributors++;
		}

		private static (PointToy nom, PointToy act) GetNominalAndActualSurfacePointIfApplicable(PhysicalToy nomToy, PhysicalToy actToy)
		{
			// Surface alignments are only supported on points.
			if(nomToy is PointToy nomPoint)
			{
				// A surface pair needs a valid nominal normal and a point actual. Otherwise the
				// method returns (null, null).
				if(nomPoint.Normal.IsValid())
				{
					if(actToy is PointToy actPoint)
					{
						return (nomPoint, actPoint);
					}
				}
			}

			return (null, null);
		}
	}
}
