/*
 * Aligns a moving point cloud onto a fixed one and carries the resulting transform to the
 * instruments and clouds that produced the moving cloud. Compute validates the inputs and any
 * conflicts with other alignments. When the state is not Valid it first runs a rough best fit from
 * stored guide points, then refines with the cloud-to-cloud alignment provider. It then updates
 * the guide points, instrument transforms and contributor-less clouds, and spawns compute batches
 * for what changed. The clouds last used are remembered and serialized so that swapping an input
 * clears the guide points. GetAlignmentInfo decides what may move and rejects locked or
 * unsupported inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.CADAlignment;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Data_Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology
{
	/// <summary>
	/// Version 2 began storing the remembered clouds; versions 1 and 2 also carry a validity flag
	/// that version 3 replaced with the base state.
	/// </summary>
	[Blur("CloudToCloudAlignment", 3)]
	public class CloudToCloudAlignmentToy : Alignment, IComputableTransformable, IRespondToCloudFinalization
	{
		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(CloudToCloudAlignmentToy));

		/// <summary>
		/// The three input slots reported by GetPrescribedInputs; MakeRequiredChildren creates only
		/// the fixed and moving bundles.
		/// </summary>
		private static readonly List<PrescribedChild> _prescribedInputs = new List<PrescribedChild>
		{
			PrescribedChild.InputFixedBundle,
			PrescribedChild.InputMovingBundle,
			PrescribedChild.InputNominalData
		};

		/// <summary>
		/// The clouds used by the last Compute that passed validation; they are compared with the
		/// current inputs to detect a swapped input.
		/// </summary>
		private Cloud _lastFixedCloud;
		private Cloud _lastMovingCloud;

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_lastFixedCloud);
            s.Write(_lastMovingCloud);
        }

        protected CloudToCloudAlignmentToy(BlurSerializer s)
            : base(s)
        {
            int ver = s.GetSavedSchema(this);
            // Before version 2 the two cloud objects are read and dropped, leaving the fields
            // null, so the first Compute does not count the clouds as changed.
            if(ver < 2) //added dirt management... but old files should really use the if less than 1 below
            {
                s.ReadObject(); //cloudFixed
                s.ReadObject(); //cloudMoving
            }
            else
            {
                _lastFixedCloud = (Cloud)s.ReadObject();
                _lastMovingCloud = (Cloud)s.ReadObject();
            }

            // Versions 1 and 2 stored a validity flag that is mapped to Valid or Approximate; for
            // versions 0 and 3 and later the base constructor sets State.
            if (ver > 0 && ver < 3) //ver < 3, added 'state'
            {
                bool wasValid = s.ReadBool();
                State = wasValid ? AlignmentState.Valid : AlignmentState.Approximate;
            }
            //else the base sets this up
        }

		public CloudToCloudAlignmentToy(AlignmentCloudToCloud behavior)
			: base(behavior) { }

		public void UpdateCloudsForSchemaChange()
		{
			_lastFixedCloud = GetFixedCloud();
			_lastMovingCloud = GetMovingCloud();
		}

		public AlignmentCloudToCloud TypedBehavior => (AlignmentCloudToCloud)Behavior;

		public Cloud GetFixedCloud()
		{
			// Takes the first cloud among the bucket's ordered children, including those inside
			// drill containers; returns null when there is none, which Compute reports as a
			// missing input.
			return GetFixedBucket().GetSpecificChildToysAndDrillContainersOrdered<Cloud>().FirstOrDefault();
		}

		public Cloud GetMovingCloud()
		{
			return GetMovingBucket().GetSpecificChildToysAndDrillContainersOrdered<Cloud>().FirstOrDefault();
		}

        public InputBucket GetFixedBucket() { return (InputBucket)GetPrescribedChildsToy(PrescribedChild.InputFixedBundle); }
        public InputBucket GetMovingBucket() { return (InputBucket)GetPrescribedChildsToy(PrescribedChild.InputMovingBundle); }

		/// <summary>
		/// Each input bundle gets a new InputBucket with its default name and is added as a child;
		/// every other slot is handled by the base.
		/// </summary>
		public override Cubby MakePrescribedChild(PrescribedChild pc)
		{
			Toy child;
			switch(pc)
			{
                case PrescribedChild.InputFixedBundle:
                case PrescribedChild.InputMovingBundle:
					child = new InputBucket();
					break;

				default:
					return base.MakePrescribedChild(pc);
			}

			child.Name = GetDefaultNameForPrescribedChild(pc);
			var cubby = new Cubby(child, pc);
			AddChild(cubby, true, true);

			return cubby;
		}

        public override void MakeRequiredChildren()
        {
            MakePrescribedChild(PrescribedChild.InputFixedBundle);
            MakePrescribedChild(PrescribedChild.InputMovingBundle);
        }

		protected override HashSet<Instrument> GetMovingInstruments()
		{
			Cloud movingCloud = GetMovingCloud();
			// Returns an empty set rather than null when there is no moving cloud.
			return movingCloud != null ? new HashSet<Instrument>(movingCloud.GetContributors().OfType<Instrument>()) : new HashSet<Instrument>();
		}

		/// <summary>
		/// Returns null on success or a failure message. Every failure after the input checks goes
		/// through ComputationFailed, which clears LastFitResults.
		/// </summary>
		public override string Compute(ComputeInformation computeInfo)
		{
			var fixedCloud = GetFixedCloud();
			var movingCloud = GetMovingCloud();

			string msg = null;

			var building = (MetrologyBuilding)computeInfo.Building;
			if(fixedCloud == null || movingCloud == null)
			{
				msg = Strings.Input_fixed_or_moving_bundle_is_missing_;
			}
			else if(fixedCloud == movingCloud)
			{
				msg = Strings.Invalid_inputs;
			}
			else if(fixedCloud.PointCount < 1 || movingCloud.PointCount < 1)
			{
				msg = Strings.Input_fixed_or_moving_bundle_is_missing_;
			}

			// Runs even when an earlier check already set a message, and replaces that message.
			if(building.GetActiveAlignmentsThatConflict(this).Any())
			{
				msg = Strings.ConflictWithOtherAlignments;
			}

			if(msg == null)
			{
				var transformedHandles = movingCloud.GetContributors();
				// Maps every contributor to an identity transform; the map is used only to ask
				// whether moving them would break rigid bodies.
				var dct = transformedHandles.ToDictionary(m => m, _ => new NTransform());
				VerifyAlignmentIntegrity(transformedHandles, new List<PhysicalToy> { fixedCloud }, new List<PhysicalToy> { movingCloud });

				if(State == AlignmentState.NominalsMoving)
				{
					State = AlignmentState.Invalid;
					msg = Strings.ChasingAlignment;
				}
				else if(building.WillMovementBreakRigidBodies(dct, out msg))
				{
					State = AlignmentState.WouldBreakPhysicalToy;
				}
			}
			else
			{
				State = AlignmentState.Invalid;
			}

			if(msg != null)
			{
				// Clearing the guide points also drops Valid-like states to Approximate, so the
				// next run redoes the rough fit.
				SetGuidePoints(null);
				return ComputationFailed(msg);
			}

			// A null remembered cloud, as after a new alignment or an old save, is not counted as
			// a change.
			bool fixedCloudHasChanged = _lastFixedCloud != null && fixedCloud != _lastFixedCloud;
			bool movingCloudHasChanged = _lastMovingCloud != null && movingCloud != _lastMovingCloud;
			if(fixedCloudHasChanged || movingCloudHasChanged)
			{
				SetGuidePoints(null);
			}

			_lastFixedCloud = fixedCloud;
			_lastMovingCloud = movingCloud;

			// Guide points are required in every state, even when the rough fit will be skipped.
			if(TypedBehavior.TypedSettings.GuidePoints == null)
			{
				return ComputationFailed(Strings.No_Guide_Points_Set);
			}

			string alignmentInfoMessage = GetAlignmentInfo(movingCloud, out HashSet<Cloud> cloudsToTransform, out var instrumentsToMove);
			if(alignmentInfoMessage != null)
			{
				State = AlignmentState.Invalid;
				return ComputationFailed(alignmentInfoMessage);
			}

			// Counterintuitively we always want to compute the best fit using as many points as possible for robustness,
			// even if a specific number of points are requested.
			const int maxPointsComputed = 2000000;
			// Both point sets are taken in the world frame and capped at 2,000,000 points each.
			var fixedPoints = fixedCloud.GetSubsetOfPointsInWorldFrame(maxPointsComputed);
			var movingPoints = movingCloud.GetSubsetOfPointsInWorldFrame(maxPointsComputed);

			NScalingTransform roughTrans = null;
			// Only an alignment that is not Valid redoes the rough fit; a Valid one refines
			// directly from the current positions.
			if(State != AlignmentState.Valid)
			{
				var roughBestFit =
					new BestFitPointsToPoints //don't translate the actual points, just remember what to do with them later because its possible the the scan is a waaaay different spot than it used to be
					{ points = TypedBehavior.TypedSettings.GuidePoints};

				// A failure in either Guess or RunFit stops the compute and marks the alignment
				// Invalid.
				if(!roughBestFit.Guess() || !roughBestFit.RunFit())
				{
					State = AlignmentState.Invalid;
					return ComputationFailed(Strings.RoughAlignmentFailed);
				}
				FitResults fitResults = roughBestFit.GetStatistics();
				logger.Info($"Cloud pick point rough best-fit: {fitResults}");

				roughTrans = roughBestFit.trans;

			}

			// Pre-moves only the sampled moving points so the provider starts near the answer; the
			// cloud itself is not moved here.
			if(roughTrans != null)
				movingPoints = movingPoints.TransformPoints(roughTrans);

			var output = ProviderStubHub.CADAlignment.DoCloudToCloudAlignment(
				computeInfo.CancellationToken,
				fixedPoints,
				movingPoints,
				TypedBehavior.TypedSettings.OutlierRejectionTolerance,
				0d);
			if(!output.Success)
			{
				State = AlignmentState.Invalid;
				return ComputationFailed(Strings.Failed_to_compute_alignment);
			}

			NScalingTransform movTrans;
			// The provider result is relative to the roughly moved points, so output times rough
			// gives the full transform from the original positions; rough is on the right because
			// transforms act on the right operand, as in UpdateGuidePoints.
			if (roughTrans != null)
				movTrans = output.Result * roughTrans; 
			else
				movTrans = output.Result;

			// Moves each guide point's actual position with the cloud, so a later rough fit starts
			// from the aligned positions.
			UpdateGuidePoints(movTrans);

			var instsAndDeltaTrans = new Dictionary<INTransform, NTransform>();
			if(instrumentsToMove.Any())
			{
				foreach(var inst in instrumentsToMove)
				{
					// The new instrument transform applies movTrans after the old one; the delta,
					// new times inverse of old, is recorded per instrument, and a batch is spawned
					// only if some delta is not identity.
					var newInstTransform = movTrans * inst.InstTrans;
                    NScalingTransform deltaTrans = newInstTransform * ( !inst.InstTrans );
					inst.InstTrans = newInstTransform;
					instsAndDeltaTrans.Add(inst, deltaTrans);
				}
				if(instsAndDeltaTrans.Any(entry => !entry.Value.IsIdentity()))
				{
					computeInfo.SpawnedBatches.Add(new ComputeBatchInstrumentTransform(instsAndDeltaTrans, this));
				}
			}
			// Compares against the previous transform before _lastTransform is replaced.
			CheckStability(computeInfo, movTrans, _lastTransform);
			_lastTransform = movTrans;

			//things that need a recompute
			var spawnedTransformables = new HashSet<Thing>();
			// Contributor-less clouds are transformed in place and queued for recompute; the batch
			// is added only when there is at least one.
			foreach(var kvp in cloudsToTransform)
			{
				kvp.TransformToy(movTrans);
				spawnedTransformables.Add(kvp);
			}
			if(spawnedTransformables.Any())
			{
				computeInfo.SpawnedBatches.Add(new ComputeBatch(spawnedTransformables, this, false));
			}

			LastFitResults = new FitResults
			{
				Count = output.Count,
				Max = output.Max,
				Rms = output.Rms,
				Avg = output.Avg
			};

			State = AlignmentState.Valid;
			return null;
		}

		/// <summary>
		/// Returns true only when exactly one instrument feeds the fixed and moving clouds and that
		/// instrument appears among the moved instruments.
		/// </summary>
		public bool ComputeByOnlyTransformingIfPossible(ComputeInformation a, Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms)
		{
			//If there is only one clouds contributor, and it was transformed, its all good.

			var instruments = GetInstruments();
			if(instruments.Count != 1)
			{
				return false;
			}

			var inst = instruments.First();
			return movingInstsAndDeltaTransforms.ContainsKey(inst);
		}

		/// <summary>
		/// Returns null or an error message. Moving inputs are the upstream inputs of a
		/// CloudWithInputs, or else the cloud alone. Scan passes contribute their instrument.
		/// Clouds without direct contributors are moved themselves, while clouds with contributors
		/// move their instruments, and any non-instrument contributor is rejected. Any locked toy,
		/// instrument or contributor aborts, possibly after the output sets are partly filled.
		/// </summary>
		public static string GetAlignmentInfo(Cloud movingCloud, out HashSet<Cloud> cloudsToTransform, out HashSet<Instrument> instrumentsToMove)
		{
			cloudsToTransform = new HashSet<Cloud>();
			instrumentsToMove = new HashSet<Instrument>();

			HashSet<Toy> movingInputs;
			if(movingCloud is CloudWithInputs movingCloudWithInputs)
			{
				//we want the alignment to keep track of the fact that the moving cloud depends on its upstream inputs
				movingInputs = movingCloudWithInputs.GetUpstreamInputs(false);
			}
			else
			{
				//just this one cloud
				movingInputs = new HashSet<Toy> { movingCloud };
			}
			foreach(Toy t in movingInputs)
			{
				if(t.Locked)
				{
					return Strings.Locked_objects_cannot_be_moved_;
				}
				if(t is ScanPassToy spt)
				{
					if(spt.Instrument.Locked)
					{
						return Strings.Locked_objects_cannot_be_moved_;
					}
					instrumentsToMove.Add(spt.Instrument);
				}
				else if(t is Cloud cloud)
				{
					var contributors = cloud.GetDirectContributors();
					if(contributors == null || !contributors.Any()) //only move the direct clouds contributors... but then again having no contributors means this cloud IS absolutely located - cant allow that here
					{
						cloudsToTransform.Add(cloud);
					}
					else
					{
						foreach(INTransform transformable in contributors)
						{
							if(((Toy)transformable).Locked)
							{
								return Strings.Locked_objects_cannot_be_moved_;
							}
							if(transformable is Instrument inst)
							{
								instrumentsToMove.Add(inst);
							}
							else
							{
								return Strings.Invalid_inputs;
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Logs a generic error, clears the fit statistics and returns the reason, so callers can
		/// return it directly.
		/// </summary>
		private string ComputationFailed(string failureReason)
		{
			logger.Error("Cloud Cloud alignment failed.");
			LastFitResults = null;
			return failureReason;
		}

		/// <summary>
		/// Moves the points in place; Compute calls this only after confirming that GuidePoints is
		/// not null.
		/// </summary>
		private void UpdateGuidePoints(NScalingTransform trans)
		{
			foreach(BestFitPoint point in TypedBehavior.TypedSettings.GuidePoints)
			{
				point.actual = trans * point.actual;
			}
		}

		/// <summary>
		/// Null is accepted. Valid, ActualsNotMoving and NominalsMoving drop to Approximate so the
		/// next Compute redoes the rough fit; every other state is kept.
		/// </summary>
		public void SetGuidePoints(List<BestFitPoint> newPoints)
		{
			TypedBehavior.TypedSettings.GuidePoints = newPoints;

			if(State == AlignmentState.Valid || State == AlignmentState.ActualsNotMoving || State == AlignmentState.NominalsMoving)
				State = AlignmentState.Approximate;
		}

		public override IReadOnlyList<PrescribedChild> GetPrescribedInputs()
		{
			return _prescribedInputs;
		}

		/// <summary>
		/// Takes the union of instrument contributors from both clouds, so an instrument shared by
		/// both appears once.
		/// </summary>
		public override HashSet<Instrument> GetInstruments()
		{
			var instruments = new HashSet<Instrument>();

			var fixedCloud = GetFixedCloud();
			if(fixedCloud != null)
			{
				instruments.UnionWith(fixedCloud.GetContributors().OfType<Instrument>());
			}

			var movingCloud = GetMovingCloud();
			if(movingCloud != null)
			{
				instruments.UnionWith(movingCloud.GetContributors().OfType<Instrument>());
			}

			return instruments;
		}

		public void OnInputCloudFinalized()
		{
			_lastFixedCloud = GetFixedCloud();
			_lastMovingCloud = GetMovingCloud();
		}

		#region IComputable
		Toy IComputable.GetPrescribedChildsToy(PrescribedChild pc) { return GetPrescribedChildsToy(pc); }
		Cubby IComputable.GetPrescribedChild(PrescribedChild pc) { return GetPrescribedChild(pc); }
		#endregion
	}
}
