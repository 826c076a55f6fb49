/*
 * Derives a measured target point from its observations. Compute maps each observation's vector
 * through its instrument transform into world space and averages the results. Offsets and probing,
 * approach and instrument directions are read from the last observation in the contributors bucket
 * rather than from stored fields. Deserialization skips or converts older schema fields after the
 * point-toy data. A single observation can be swapped with a queued notification, and the target
 * can be copied into a plain PointToy for the Nominal prescribed child. A target whose grandparent
 * is a guide-point construction is not a measurement.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GARSALIA.Geometry;
using GARSALIA.Data.Framework;
using GARSALIA.Core;
using GARSALIA.CloudOperations;

namespace GARSALIA.Data.Metrology
{
	[BlurAttribute ("TargetToy", 5)]
	public class TargetToy : PointToy
	{
		#region Core Behavior
		protected TargetToy (BlurSerializer s) : base (s) {
			// Older data is consumed in its write order: the obsolete bool, the reason string, the
			// metadata flags, then the frozen flag. A schema 3 file reads the string, the flags
			// and the frozen bool; a schema 5 file reads nothing here.
			var ver = s.GetSavedSchema (typeof (TargetToy));
			if (ver < 2) {
				// Still read in case any older files are present.
#pragma warning disable CS0612 // Type or member is obsolete
				var oldBool = s.ReadBool ();
#pragma warning restore CS0612
			}
			if (ver < 4) {
#pragma warning disable CS0612 // Type or member is obsolete
				this.InvalidComputationReason = s.ReadString ();
#pragma warning restore CS0612
			}
			if (ver < 1) {
				this.DirectlyMeasured = true;			// Should be all existing TargetToys from before this schema.
			} else if (ver < 5) {
				var metadata = s.Read<PhysToyMetadata> ();
				if ((metadata & PhysToyMetadata.IsDirectlyMeasured) != 0) {
					this.DirectlyMeasured = true;
				}
				if ((metadata & PhysToyMetadata.Simulated) != 0) {
					Simulated = true;
				}
			}
			if (ver == 3) {
#pragma warning disable CS0612 // Type or member is obsolete
				this.IsFrozen = s.ReadBool ();
#pragma warning restore CS0612
			}
		}

		public override string DescriptiveName => Strings.Target;

		public TargetToy () {
			DirectlyMeasured = true;
		}

		#endregion

		#region Getters and Setters

		public override TargetOffsets GetTargetOffsets () {
			TargetOffsets? offsets = GetObservations ()?.LastOrDefault ()?.Offsets;
			// With no bucket or no observation, the result is default offsets; "last" follows the
			// HashSet's enumeration order.
			return offsets.GetValueOrDefault();
		}

		public override bool SetTargetOffsets (TargetOffsets offsets) {
			HashSet<Observation> observations = this.GetObservations ();
			// Offsets go onto every observation, not onto this toy's field; the result is false
			// when there is no bucket or it holds no observations.
			if (observations == null) { return false; }
			bool hadObservations = false;
			foreach (var obs in observations) {
				obs.Offsets = offsets;
				hadObservations = true;
			}
			return hadObservations;
		}

		public override NVector3 GetProbingDirection () {
			Observation lastObs = GetObservations ()?.LastOrDefault ();
			if (lastObs == null) { return NVector3.Invalid; }
			NVector3 dir = lastObs.GetProbingDirection ();
			Instrument inst = lastObs.GetInstrument ();
			// The observation's direction is rotated into world space by the instrument transform
			// and renormalized; a missing instrument or an invalid direction gives Invalid.
			return (dir.IsValid () && inst != null) ? inst.InstTrans.MultiplyRot (dir).Normalize () : NVector3.Invalid;
		}

		public override NVector3 GetApproachDirection () {
			Observation lastObs = GetObservations ()?.LastOrDefault ();
			if (lastObs == null) { return NVector3.Invalid; }
			NVector3 dir = lastObs.GetApproachDirection ();
			Instrument inst = lastObs.GetInstrument ();
			return (dir.IsValid () && inst != null) ? inst.InstTrans.MultiplyRot (dir).Normalize () : NVector3.Invalid;
		}

		public override NVector3 GetInstrumentDirection () {
			Observation lastObs = GetObservations ()?.LastOrDefault ();
			if (lastObs == null) { return NVector3.Invalid; }
			Instrument inst = lastObs.GetInstrument ();
			NVector3 vec = lastObs.GetVector ();
			// The vector is normalized before rotation, since Compute treats the same vector as a
			// point.
			return (inst == null || !vec.IsValid ()) ? NVector3.Invalid : inst.InstTrans.MultiplyRot (vec.Normalize()).Normalize();
		}
		#endregion

		#region BodilyMoveable Members
		public override bool CanBeDuplicatedByUser => false;
		public override bool CanBeDuplicatedAsChild => true;
		#endregion

		public override string Compute (ComputeInformation computeInfo) {
			HashSet<Observation> obsList = GetObservations ();
			if (obsList != null && obsList.Count > 0) {
				List<NVector3> pointsConstructed = new List<NVector3> ();
				foreach (Observation obs in obsList) {
					NVector3 targPt = obs.GetVector (); //This is nominally the sphere offset, or the "border" of the target, thus we have to compensate.
					// Observations without a valid vector or an instrument are skipped instead of
					// failing the whole computation.
					if (targPt.IsValid ()) {
						Instrument inst = obs.GetInstrument ();
						if (inst != null) {
							NVector3 targPtInWorldSpace = targPt.MapPointToWorld (inst.InstTrans);
							pointsConstructed.Add (targPtInWorldSpace);
						}
					}
				}
				if (pointsConstructed.Count > 0) {
					// Example: observations landing at (1,0,0) and (3,0,0) give Point (2,0,0).
					// Null signals success; Strings.Fail is returned when nothing usable was
					// found.
					this.Point = pointsConstructed.Avg();
					return null;
				}
			}
			return Strings.Fail;
		}

		public override bool ComputeByOnlyTransformingIfPossible (ComputeInformation a, Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms) {
			NScalingTransform trans = GetCommonTransformFromAllContributors (movingInstsAndDeltaTransforms);
			// Without a transform common to all contributors, the point stays unchanged and false
			// is returned.
			if (trans == null) {
				return false;
			}
			this.Point = trans * this.Point;
			return true;
		}

		#region Observation Management
		public Observation GetLatestObservation () {
			HashSet<Observation> observations = GetObservations ();
			return observations == null ? null : observations.LastOrDefault ();
		}

		public HashSet<Observation> GetObservations () {
			Thing contents = GetContributorsBucket ();
			return contents?.GetDirectChildToysOfType<Observation>();
		}

		/// <summary> A special version of ReplaceToyKeepingExistingHolders for replacing an Observation within a TargetToy</summary>
		/// <returns> The observation that was replaced. </returns>
		public Observation ReplaceObservation (Building bld, Observation newObservation, bool sendPacket = true) {
			var oldObservations = GetContributorsBucket ().GetChildren ();
			// Only a bucket with exactly one child is replaced; otherwise nothing changes and null
			// is returned. That child's Data is cast to Observation.
			if (oldObservations.Count != 1) {
				return null;
			}
			Observation oldObservation = (Observation)oldObservations.First ().Data;
			bld.ReplaceToyKeepingExistingHolders (oldObservation, newObservation, ToySwapChildrenAction.CollapseInPlace, true);

			if (sendPacket) {
				// The notification goes to this toy's own building through GetBuilding, not to the
				// bld argument.
				GetBuilding()?.AddNotificationToQueue( new MetrologyBuildingTargetObservationReplaced (this, oldObservation, newObservation));
			}

			return oldObservation;
		}

		public PointToy DowngradeTargetToyToNewPointToy () {
			PointToy pt = new PointToy( this);
			// Offsets and probing direction are assigned from this target's observation-based
			// getters, since those are the values this type reports.
			pt.SetTargetOffsets (GetTargetOffsets());
			pt.ProbingDirection = GetProbingDirection ();
			return pt;
		}

		/// <summary>
		/// The Nominal slot holds the target's nominal point: a plain point copied from the target, the one
		/// converting the target into a point feature deletes.
		/// </summary>
		public override Cubby MakePrescribedChild (PrescribedChild pc) {
			if (pc == PrescribedChild.Nominal) {
				return AddPrescribedChild (DowngradeTargetToyToNewPointToy (), pc, false);
			}
			return base.MakePrescribedChild (pc);
		}

		#endregion
		#region RPS

		public override bool GatherContributors (HashSet<INTransform> set, PrescribedChildContext context) {
			// When the base does not handle it, the bucket's descendant INTransforms are added,
			// and true is returned either way.
			if (base.GatherContributors (set, context)) {
				return true;
			}
			HashSet<INTransform> direct = GetDirectContributors ();
			if (direct != null) {
				set.UnionWith (direct);
			}
			return true;
		}

		public override HashSet<INTransform> GetDirectContributors () {
			Thing contents = GetContributorsBucket ();
			return contents?.GetDescendentToysOfType<INTransform> ();
		}
		#endregion

		public override bool IsMeasurement () {
			Construction parentConstruction = (this.GetParent().GetParent()) as Construction;
			if( parentConstruction != null && parentConstruction.Behavior is GuidePointBehavior) {
				//Guides are not measurements.
				return false;
			} else {
				//Everything else is.
				return true;
			}

		}
	}
}
