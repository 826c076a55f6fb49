/*
 * Computes a transform for a set of instruments through a pluggable AlignmentBehavior and applies
 * it to them, while persisting the state needed to redo that work. Compute takes a copy of each
 * instrument's current transform and asks the behavior for a shared transform plus optional
 * per-instrument deltas. It checks the new transform against the previous one for instability and
 * rejects moves that would break rigid bodies. Otherwise it multiplies each instrument's transform
 * by its delta and spawns a batch so dependent computes follow. A saved snapshot of instrument
 * transforms lets a later compute restore instruments and measure how far each has moved. Outputs
 * (error vectors and a colored error cloud) are created lazily and are cleared or deleted
 * according to the behavior's output settings.
 */
using System.Runtime.InteropServices;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Data_Framework;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Tolerance;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using GARSALIA.Logging;

namespace GARSALIA.Data.Metrology;

[Blur("Alignment", 3)]
public partial class Alignment
	: MetrologyBuildingToy
		, IHaveColorizedOutput
		, IComputeRegionalValuesOutput
		, IUnstableComputable
		, IHaveColorizedOutputSettings
		, IDeleteOutlierPoints
		, IToyWithToleranceDeviation
		, ISetupTolerances
		, IDuplicationPostProcessing
{
	/// <summary>
	/// Static list shared by every Alignment; GetPrescribedInputs hands out this same instance.
	/// </summary>
	private static readonly List<PrescribedChild> _prescribedInputs = new()
	{
		PrescribedChild.Nominal, PrescribedChild.Actual, PrescribedChild.Reference, PrescribedChild.SA_Reference,
		PrescribedChild.Helpers, PrescribedChild.Instruments,
		PrescribedChild.InputBucketRole
	};

	private static readonly List<PrescribedChild> _prescribedOutputs = new()
	{
		PrescribedChild.ErrorVectors, PrescribedChild.ColoredCloud
	};

	private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("Alignment");
	/// <summary>
	/// Per-instrument transforms in non-scaling form, or null when nothing is saved;
	/// GetSavedSnapshot and SetSavedSnapshot copy the dictionary, so callers never hold the live
	/// one.
	/// </summary>
	private Dictionary<Instrument, NTransform> _savedSnapshot;
	/// <summary>
	/// Transform from the previous Compute, passed to CheckStability as the previous value before
	/// it is replaced; it is not serialized.
	/// </summary>
	protected NScalingTransform _lastTransform;

	/// <summary>
	/// Cached output toys reused by GetOrMakeOutputToy and looked up again once deserialization
	/// completes.
	/// </summary>
	private VectorGroupToy _errorVgOutput = null;
	private Cloud _errorCloudOutput = null;

	/// <summary>
	/// Reset to false at the start of each Compute; if it is still false when
	/// DeleteOrClearVectorGroup runs with output enabled, the existing error vector group is
	/// emptied instead of kept.
	/// </summary>
	public bool madeAVectorGroup = false;

	/// <summary>
	/// Write order must match the schema-3 read order in the deserializing constructor: Behavior,
	/// IsFrozen, reason, fit results, error set, Dirty, snapshot, State.
	/// </summary>
	public override void Serialize(BlurSerializer s)
	{
		base.Serialize(s);
		s.Write(Behavior);
		s.Write(IsFrozen);
		s.Write(InvalidComputationReason);
		s.Write(LastFitResults);
		s.Write(LastErrorSet);
		s.Write(Dirty);
		s.WriteDictionaryObOb(_savedSnapshot);
		s.Write(State);
	}

	public bool IsFrozen { get; set; } = true;

	/// <summary>
	/// Reads fields by saved schema version; values that only older schemas stored are still read
	/// and thrown away, so the stream position stays in step.
	/// </summary>
	protected Alignment(BlurSerializer s) : base(s)
	{
		int schema = s.GetSavedSchema(typeof(Alignment));

		// Output toy lookups are deferred until the whole graph has been read, because the
		// prescribed children are looked up by role.
		s.OnDeserializationComplete(() =>
		                            {
			                            _errorVgOutput = GetVectorGroup(PrescribedChild.ErrorVectors);
			                            _errorCloudOutput = GetColoredCloud();
		                            });

		Behavior = (AlignmentBehavior)s.ReadObject();
		// Schemas before 2 stored the inverse flag, so a stored true there means IsFrozen is
		// false.
		IsFrozen = schema < 2 ? !s.ReadBool() : s.ReadBool();
		InvalidComputationReason = s.ReadString();
		LastFitResults = (FitResults)s.ReadObject();
		LastErrorSet = (ErrorSet)s.ReadObject();
		// Older data has no State field, so it is derived: a non-null reason gives Invalid, either
		// approximation flag gives Approximate, otherwise Valid.
		if (schema < 3)
		{
			bool wasApproximationRigidBody = s.ReadBool();
			bool wasApproximationTooFewInstruments = s.ReadBool();

			if (InvalidComputationReason != null)
				State = AlignmentState.Invalid;
			else if (wasApproximationRigidBody || wasApproximationTooFewInstruments)
				State = AlignmentState.Approximate;
			else
				State = AlignmentState.Valid;
		}

		if (schema < 2)
			s.ReadBool(); // was compute failed.
		Dirty = s.ReadBool();
		if (schema < 2)
			s.ReadBool(); // was all lines.
		if (schema < 3)
			s.ReadDictionaryObOb<Instrument, NTransform>(); // was the original snapshot.
		if (schema < 2)
			s.ReadObject(); // was the selected instruments.
		// Schema 0 carries no snapshot, leaving _savedSnapshot null.
		if (schema >= 1)
			_savedSnapshot = s.ReadDictionaryObOb<Instrument, NTransform>(); // was the actual snapshot
		if (schema >= 3)
			State = s.Read<AlignmentState>();
	}

	public string InvalidComputationReason { get; set; }

	public bool Dirty { get; set; }
	public AlignmentBehavior Behavior { get; }

	// This is cached data on me... it probably shouldn't live on me. should live on MetrologyBuilding for caching...
	public FitResults LastFitResults { get; set; }
	public ErrorSet LastErrorSet { get; set; }

	public AlignmentState State { get; set; }

	public bool HasSavedSnapshot => _savedSnapshot.HasElements();

	/// <summary>
	/// False when GetInstruments returns null. With an empty instrument set, All is true, so a
	/// non-empty snapshot alone counts as complete.
	/// </summary>
	public bool HasCompleteSavedSnapshot =>
		HasSavedSnapshot
		&& GetInstruments()?.All(i => _savedSnapshot.TryGetValue(i, out _)) == true;

	public Alignment(AlignmentBehavior behavior) : base()
	{
		Behavior = behavior;
	}

	public Dictionary<Instrument, NTransform> GetSavedSnapshot() =>
		_savedSnapshot != null
			? new Dictionary<Instrument, NTransform>(_savedSnapshot)
			: null;

	public void SetSavedSnapshot(Dictionary<Instrument, NTransform> savedSnapshot)
	{
		_savedSnapshot = savedSnapshot != null ? new Dictionary<Instrument, NTransform>(savedSnapshot) : null;
	}

	/// <summary>
	/// Brings the snapshot in line with the current instrument set. For example, a snapshot {A, B}
	/// with instruments {B, C} loses A and gains C at C's current transform. It is stored and the
	/// building is notified only when something changed.
	/// </summary>
	public void EnsureCompleteSavedSnapshotIsPresent(MetrologyBuilding bld)
	{
		bool toyNeedsMarkedDirty = false;
		var snapshot = GetSavedSnapshot() ?? new Dictionary<Instrument, NTransform>();
		var alignmentInstruments = GetInstruments() ?? new HashSet<Instrument>();

		// Iterates a copied key list so entries can be removed from the dictionary inside the
		// loop.
		foreach (var instrument in snapshot.Keys.ToList())
		{
			if (!alignmentInstruments.Contains(instrument))
			{
				snapshot.Remove(instrument);
				toyNeedsMarkedDirty = true;
			}
		}

		foreach (var instrument in alignmentInstruments)
		{
			if (!snapshot.ContainsKey(instrument))
			{
				// Stored in non-scaling form, like SaveSnapshotTransformForInstrument does.
				snapshot[instrument] = instrument.InstTrans.ToNonScalingTransform();
				toyNeedsMarkedDirty = true;
			}
		}

		if (toyNeedsMarkedDirty)
		{
			SetSavedSnapshot(snapshot);
			bld.OnToyUpdate(this);
		}
	}

	/// <summary>
	/// Returns null rather than an empty set when no snapshot exists.
	/// </summary>
	public HashSet<Instrument> GetInstrumentsInSavedSnapshot()
	{
		if (!HasSavedSnapshot)
			return null;

		return new HashSet<Instrument>(_savedSnapshot.Select(kvp => kvp.Key));
	}

	/// <summary>
	/// Returns null for a null instrument, a missing snapshot or an instrument with no entry.
	/// </summary>
	public NTransform GetSavedSnapshotTransformForInstrument(Instrument inst)
	{
		if (inst == null)
			return null;

		if (!_savedSnapshot.HasElements())
			return null;

		if (!_savedSnapshot.TryGetValue(inst, out var trans))
			return null;

		return trans;
	}

	public void SaveSnapshotTransformForInstrument(Instrument inst)
	{
		if (inst == null)
			return;

		if (_savedSnapshot == null)
			_savedSnapshot = new Dictionary<Instrument, NTransform>();

		// Overwrites any earlier entry for the instrument with its current transform.
		_savedSnapshot[inst] = inst.InstTrans.ToNonScalingTransform();
	}

	/// <summary>
	/// Restores snapshots before the integrity check, which may then set State.
	/// snapshotDeltasByInst is null when there is nothing to restore or when the compute must
	/// abort.
	/// </summary>
	public void VerifyIntegrityAndInitializeSnapshots
	(
		MetrologyBuilding bld,
		IEnumerable<PhysicalToy> nominalToys,
		List<PhysicalToy> actualToys,
		out bool needToAbortCompute,
		out Dictionary<Instrument, NTransform> snapshotDeltasByInst
	)
	{
		needToAbortCompute = false;
		snapshotDeltasByInst = null;

		// Virtual, so subclasses may move fewer instruments than GetInstruments returns.
		var alignmentInstruments = GetMovingInstruments();
		var movingThings = new HashSet<INTransform>(alignmentInstruments);

		snapshotDeltasByInst =
			InitializeSnapshotsIfNeeded(bld, alignmentInstruments, actualToys, out needToAbortCompute);

		VerifyAlignmentIntegrity(movingThings, nominalToys, actualToys);
	}

	/// <summary>
	/// The first nominal with a moving contributor sets NominalsMoving; failing that, the first
	/// actual with any non-moving contributor sets ActualsNotMoving. Either one returns at once,
	/// and if neither is found State is unchanged.
	/// </summary>
	protected void VerifyAlignmentIntegrity
	(
		HashSet<INTransform> movingThings,
		IEnumerable<PhysicalToy> nominalToys,
		List<PhysicalToy> actualToys
	)
	{
		foreach (var nom in nominalToys)
		{
			if (nom.GetContributors().Any(movingThings.Contains))
			{
				State = AlignmentState.NominalsMoving;
				return;
			}
		}

		foreach (var act in actualToys)
		{
			var others = act.GetContributors();
			others.ExceptWith(movingThings);
			if (others.Any())
			{
				State = AlignmentState.ActualsNotMoving;
				return;
			}
		}
	}

	private Dictionary<Instrument, NTransform> InitializeSnapshotsIfNeeded
	(
		MetrologyBuilding bld,
		HashSet<Instrument> alignmentInstruments,
		List<PhysicalToy> actualToys,
		out bool abortThisCompute
	)
	{
		abortThisCompute = false;

		var restorationData = GetSavedSnapshot(); // make a copy so when we iterate we can modify restorationData

		if (!restorationData.HasElements())
			return null; //Nothing to initialize

		foreach (var act in actualToys)
		{
			// Each actual toy with more than one contributor asks the building to reset all
			// snapshot instruments to their saved transforms. A true result from the building
			// means transforms changed, so this compute is abandoned.
			if (act.GetContributors().Count > 1)
			{
				if (bld.SetInstrumentTransforms(restorationData.Keys.ToList(),
				                                restorationData.Values
				                                               .Select(xform => xform.ToScalingTransform())
				                                               .ToList()))
				{
					abortThisCompute = true;
				}
			}
		}

		if (abortThisCompute)
			return null;

		// Only instruments whose current transform differs from the saved one within tolerance get
		// an entry. An empty result therefore means nothing has moved, which differs from the null
		// returned above.
		var snapshotDeltasByInst = new Dictionary<Instrument, NTransform>();
		foreach (var inst in alignmentInstruments)
		{
			var currentTransform = inst.InstTrans.ToNonScalingTransform();

			var initialTransform = GetSavedSnapshotTransformForInstrument(inst);
			if (!currentTransform.IsEqualWithinTolerance(initialTransform))
			{
				// The delta runs from the current transform to the saved one.
				var deltaFromInstrumentMeasuringToInitialTransform =
					NScalingTransform.GetDeltaFromAToB
						(inst.InstTrans, initialTransform.ToScalingTransform());
				snapshotDeltasByInst[inst] = deltaFromInstrumentMeasuringToInitialTransform;
			}
		}

		return snapshotDeltasByInst;
	}

	public virtual IReadOnlyList<PrescribedChild> GetPrescribedInputs() => _prescribedInputs;
	public virtual IReadOnlyList<PrescribedChild> GetPrescribedOutputs() => _prescribedOutputs;

	public HashSet<Toy> GetOutputs()
	{
		return this.DefaultComputedDependents();
	}

	public HashSet<Toy> GetInputs()
	{
		return this.DefaultInputs();
	}

	/// <summary>
	/// Runs only after 10 unstable computes. It marks the alignment Invalid and triggers the
	/// iteration limit when the squared translation or squared rotation is above 1e-14 and larger
	/// than the previous one. For example, at count 12 with squared translation 0.04 before and
	/// 0.09 now, it fails. It also fails once the count passes 50.
	/// </summary>
	protected void CheckStability(ComputeInformation computeInfo, NScalingTransform currentTranny,
		NScalingTransform previousTranny)
	{
		const int failThreshold = 60;
		if (computeInfo.ComputeCountIfUnstable < 10)
			return;

		double preTransMagnitude = ((NTransform)previousTranny).GetTranslation()
		                                                       .LengthSquared();
		double transMagnitude = ((NTransform)currentTranny).GetTranslation().LengthSquared();
		if (transMagnitude > 1e-14 && transMagnitude > preTransMagnitude)
		{
			computeInfo.TriggerIterationLimit = true;
			State = AlignmentState.Invalid;
			return;
		}

		double preRotate = ((NTransform)previousTranny).GetRotation().MagnitudeSquared();
		double rotMagnitude = ((NTransform)currentTranny).GetRotation().MagnitudeSquared();
		if (rotMagnitude > 1e-14 && rotMagnitude > preRotate)
		{
			// rotating more than previously.
			computeInfo.TriggerIterationLimit = true;
			State = AlignmentState.Invalid;
			return;
		}

		// 60 - 10 = 50, so the 51st unstable compute onward always fails.
		if (computeInfo.ComputeCountIfUnstable > (failThreshold - 10))
		{
			State = AlignmentState.Invalid;
			computeInfo.TriggerIterationLimit = true;
		}
	}

	/// <summary>
	/// Returns null on success or an error message on failure. State starts as Valid and may be
	/// changed by the behavior, CheckStability or the rigid-body check.
	/// </summary>
	public virtual string Compute(ComputeInformation computeInfo)
	{
		madeAVectorGroup = false;
		State = AlignmentState.Valid;

		Behavior.PrepareResults();

		var instruments = GetInstruments();
		if (instruments == null || !instruments.Any())
		{
			return ComputeFailed(Strings.Missing_instruments);
		}

		var building = (MetrologyBuilding)computeInfo.Building;

		if (building.GetActiveAlignmentsThatConflict(this).Any())
		{
			return ComputeFailed(Strings.ConflictWithOtherAlignments);
		}

		// Pre-alignment transforms are copied so that each new transform is composed onto the pose
		// from before PerformAlignment ran.
		var oldTransforms = new Dictionary<Instrument, NScalingTransform>();
		foreach (var inst in instruments)
		{
			oldTransforms.Add(inst, inst.InstTrans.MakeCopy());
		}

		var (trans, transDeltas, error) = Behavior.PerformAlignment(computeInfo, this);

		if (trans == null)
			return ComputeFailed(error ?? Strings.Failed_to_compute_alignment);

		// Must run before _lastTransform is overwritten, because it compares against the previous
		// compute's result.
		CheckStability(computeInfo, trans, _lastTransform);

		_lastTransform = trans;

		var tforms = new Dictionary<INTransform, NTransform>();

		foreach (var inst in instruments)
		{
			// An instrument with a delta gets the shared transform times its delta; the others get
			// a new NScalingTransform built from the shared transform as an NTransform.
			NScalingTransform allToCompute = trans;
			if (transDeltas?.TryGetValue(inst, out var tform) == true)
				allToCompute *= tform;
			else
				allToCompute = new NScalingTransform((NTransform)allToCompute);

			tforms.Add(inst, allToCompute);
		}

		// If we would have caused some point to be out of its bounds... then skip the move and report an error.
		if (tforms.Any(entry => !entry.Value.IsIdentity()))
		{
			if (building.WillMovementBreakRigidBodies(tforms,
			                                          out var errText))
			{
				State = AlignmentState.WouldBreakPhysicalToy;
				return ComputeFailed(errText);
			}


			foreach (var tform in tforms)
			{
				var inst = (Instrument)tform.Key;
				var transf = tform.Value;

				// Instruments count as aligned unless the result is only Approximate.
				inst.HasBeenAligned = State != AlignmentState.Approximate;
				// Left-multiplies the computed move onto the transform copied before alignment.
				var newTransform = transf * oldTransforms[inst];

				newTransform.Normalize(); //Normalize to match what IO->Load tformed instruments does

				inst.InstTrans = newTransform;
				// Listeners receive the move itself, not the resulting absolute transform.
				inst.OnInstrumentMoved(transf.ToScalingTransform());
				logger.Info($"NEW INSTRUMENT trans = {inst.InstTrans}");
			}

			// The batch carries the per-instrument moves so dependent toys are recomputed.
			computeInfo.SpawnedBatches.Add(new ComputeBatchInstrumentTransform(tforms, this));
		}

		DeleteOrClearVectorGroup();

		return null;
	}

	/// <summary>
	/// ClearResults sets State to Invalid, so every path through here ends Invalid. The message
	/// becomes Compute's return value.
	/// </summary>
	private string ComputeFailed(string error)
	{
		ClearResults();
		DeleteOrClearVectorGroup();
		InvalidateColoredCloud();

		return error;
	}

	public void ClearResults()
	{
		LastFitResults = null;
		LastErrorSet = null;
		State = AlignmentState.Invalid;
	}

	#region IToyParent Implementation

	/// <summary>
	/// Creates each output toy once and caches it; roles other than ErrorVectors and ColoredCloud
	/// give null.
	/// </summary>
	private MetrologyBuildingToy GetOrMakeOutputToy(PrescribedChild type)
	{
		MetrologyBuildingToy toyToAdd = null;
		if (type == PrescribedChild.ErrorVectors)
		{
			if (_errorVgOutput == null)
				_errorVgOutput = new VectorGroupToy(PrescribedChild.ErrorVectors);

			toyToAdd = _errorVgOutput;
		}
		else if (type == PrescribedChild.ColoredCloud)
		{
			if (_errorCloudOutput == null)
				_errorCloudOutput = new Cloud(string.Empty, CloudType.Error);

			toyToAdd = _errorCloudOutput;
		}

		return toyToAdd;
	}

	/// <summary>
	/// Input roles get a fresh InputBucket and outputs reuse the cached toys. Reference gets an
	/// empty cubby, which SetFrameOfReference fills later.
	/// </summary>
	public override Cubby MakePrescribedChild(PrescribedChild pc)
	{
		switch (pc)
		{
		case PrescribedChild.Nominal:
		case PrescribedChild.Actual:
		case PrescribedChild.InputBucketRole:
		case PrescribedChild.SA_Reference:
		case PrescribedChild.Helpers:
		case PrescribedChild.Instruments:
		case PrescribedChild.Statistics:
		case PrescribedChild.OutputToyBucket:
		{
			return AddPrescribedChild(new InputBucket(), pc);
		}

		case PrescribedChild.ErrorVectors:
		case PrescribedChild.ColoredCloud:
		{
			return AddPrescribedChild(GetOrMakeOutputToy(pc), pc);
		}

		case PrescribedChild.Reference:
		{
			return AddEmptyPrescribedCubby(pc);
		}

		default:
		{
			return base.MakePrescribedChild(pc);
		}
		}
	}

	public override string GetDefaultNameForPrescribedChild(PrescribedChild pc)
	{
		switch (pc)
		{
		case PrescribedChild.Nominal: return Strings.Nominal;
		case PrescribedChild.Actual:
			// Feature-point behaviors label their actual input as features.
			return Behavior is AlignmentFeaturePoints ? Strings.Features : Strings.Actual;
		case PrescribedChild.ErrorVectors: return Name + " " + Strings.Alignment_Error_Vectors;
		case PrescribedChild.InputBucketRole: return Strings.Input;
		case PrescribedChild.OutputToyBucket: return Name + " " + Strings.Output;
		case PrescribedChild.ColoredCloud: return Name + " " + Strings.Error_Cloud;
		}

		return base.GetDefaultNameForPrescribedChild(pc);
	}

	public override void MakeRequiredChildren()
	{
		Behavior?.MakeInputContainers(this);
	}

	/// <summary>
	/// Resets LastErrorSet to an empty set. IsFrozen is changed only when the options ask to freeze
	/// duplicated alignments.
	/// </summary>
	public void DuplicationPostProcessing
	(
		MetrologyBuildingToy sourceToy,
		Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup,
		GarsaliaDuplicationUserInfo duplicationOptions
	)
	{
		if (duplicationOptions?.FreezeDuplicatedAlignments == true)
			IsFrozen = true;

		LastErrorSet = new ErrorSet();
	}

	#endregion

	public virtual HashSet<Instrument> GetInstruments()
	{
		// Collects instruments at any depth of containers under the Instruments bucket; null when
		// that bucket is absent.
		return GetInstrumentsBucket()?.GetChildToysOfTypeAndDrillContainers<Instrument>();
	}

	protected virtual HashSet<Instrument> GetMovingInstruments()
	{
		return GetInstruments();
	}

	public InputBucket GetInstrumentsBucket()
	{
		return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Instruments);
	}

	public InputBucket GetInstrumentsBucketOrAdd()
	{
		return (InputBucket)GetPrescribedChildsToyOrAdd(PrescribedChild.Instruments);
	}

	/// <summary>
	/// A null frame removes the reference cubby instead. The default name is applied only when this
	/// cubby is the frame's sole holder.
	/// </summary>
	public void SetFrameOfReference(Building bld, FrameToy frameOfRef, bool markDirty = true)
	{
		if (frameOfRef == null)
		{
			RemoveFrameOfReference();
			return;
		}

		var spot = GetPrescribedChildOrAdd(PrescribedChild.Reference);
		spot.ReplaceToy(frameOfRef, true);
		if (frameOfRef.WhoHoldsMe.Count == 1)
		{
			frameOfRef.Name = GetDefaultNameForPrescribedChild(PrescribedChild.Reference);
		}

		bld.RenameToyAugmentIfNeeded(frameOfRef, frameOfRef.Name);

		// Marks only the reference cubby dirty, and only when requested.
		if (markDirty)
			bld.ComputeEngine.MarkDirty(spot, false);
	}

	public FrameToy GetFrameOfReference()
	{
		return (FrameToy)GetPrescribedChildsToy(PrescribedChild.Reference);
	}

	/// <summary>
	/// Returns false when there is no reference cubby to remove.
	/// </summary>
	public bool RemoveFrameOfReference()
	{
		var spot = GetPrescribedChild(PrescribedChild.Reference);
		if (spot == null)
			return false;

		GetBuilding()?.RemoveCubby(spot);

		return true;
	}

	public InputBucket GetNominalInputBucket(bool addIfNeeded = false)
	{
		if (addIfNeeded)
			return (InputBucket)GetPrescribedChildsToyOrAdd(PrescribedChild.Nominal);

		return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Nominal);
	}

	public InputBucket GetActualInputBucket(bool addIfNeeded = false)
	{
		if (addIfNeeded)
			return (InputBucket)GetPrescribedChildsToyOrAdd(PrescribedChild.Actual);

		return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Actual);
	}

	public InputBucket GetInputBucket(bool addIfNeeded = false)
	{
		if (addIfNeeded)
			return (InputBucket)GetPrescribedChildsToyOrAdd(PrescribedChild.InputBucketRole);

		return (InputBucket)GetPrescribedChildsToy(PrescribedChild.InputBucketRole);
	}

	public InputBucket GetHelperInputBucket()
	{
		return (InputBucket)GetPrescribedChildsToy(PrescribedChild.Helpers);
	}

	public InputBucket GetHelperInputBucketOrAdd()
	{
		return (InputBucket)GetPrescribedChildsToyOrAdd(PrescribedChild.Helpers);
	}

	public MetrologyBuildingToy GetMeasurementTarget() => GetActualInputBucket();

	public bool CanUseTargets => true;
	public bool CanUseClouds => true;
	public bool SinglePointMeasurement => false;

	/// <summary>
	/// Counts target toys at any depth under the actual bucket, and 0 when that bucket is absent.
	/// </summary>
	public int GetMeasurementCount()
	{
		var actualContainer = GetActualInputBucket();
		if (actualContainer == null)
			return 0;

		return actualContainer.GetChildToysOfTypeAndDrillContainers<TargetToy>().Count;
	}

	public IOutputSettings OutputSettings => Behavior.Settings;

	/// <summary>
	/// Reacts only to the error vector output. Enabling gets or creates the group and lets the
	/// behavior fill it, and disabling deletes it; the alignment is reported as updated in both
	/// cases.
	/// </summary>
	public void OnOutputSettingsChanged(Building bld, PrescribedChild type)
	{
		if (type != PrescribedChild.ErrorVectors)
			return;

		if (OutputSettings.GetMakeOutput(type))
		{
			var vg = GetVectorGroupOrAdd();
			Behavior.OnVectorGroupOptionEnabled(this);
			bld.AddNotificationToQueue(new ToyUpdated(vg));
		}
		else
		{
			DeleteVectorGroup();
		}

		bld.OnToyUpdate(this);
	}

	public IHaveColorizableData GetColorizableOutput(PrescribedChild role)
	{
		return GetPrescribedChildsToy(role) as IHaveColorizableData;
	}

	/// <summary>
	/// Builds a new list on each access.
	/// </summary>
	public List<PrescribedChild> ColorizedOutputTypes => new()
	{
		PrescribedChild.ErrorVectors, PrescribedChild.ColoredCloud
	};

	public VectorGroupToy GetVectorGroup(PrescribedChild type = PrescribedChild.ErrorVectors)
	{
		return GetPrescribedChildsToy(type) as VectorGroupToy;
	}

	public VectorGroupToy GetVectorGroupOrAdd()
	{
		return (VectorGroupToy)GetPrescribedChildOrAdd(PrescribedChild.ErrorVectors).GetToy();
	}

	/// <summary>
	/// With output disabled the group is deleted. With it enabled but no group made during this
	/// compute, the stale contents are cleared.
	/// </summary>
	private void DeleteOrClearVectorGroup(PrescribedChild type = PrescribedChild.ErrorVectors)
	{
		if (!OutputSettings.GetMakeOutput(type))
			DeleteVectorGroup();
		else if (!madeAVectorGroup)
			ClearVectorGroup();
	}

	private void DeleteVectorGroup(PrescribedChild type = PrescribedChild.ErrorVectors)
	{
		var vg = GetVectorGroup(type);
		if (vg == null)
			return;

		logger.Debug($"removed vector group for {Name}");

		// Deleted through the building so that deletions triggered by removing the group also
		// happen.
		GetMetrologyBuilding()?.PerformDeletionOfOutputsAndTriggeredDeletions(vg.Yield());
	}

	private void ClearVectorGroup()
	{
		GetVectorGroup()?.Clear();
	}

	public Cloud GetColoredCloud()
	{
		return (Cloud)GetPrescribedChildsToy(PrescribedChild.ColoredCloud);
	}

	public Cloud GetColoredCloudOrAdd()
	{
		return (Cloud)GetPrescribedChildOrAdd(PrescribedChild.ColoredCloud).Data;
	}

	public void DeleteColoredCloud(IRemoveFromBuilding toyRemover)
	{
		var old = GetColoredCloud();
		if (old == null)
			return;

		toyRemover.RemoveToys(old.Yield());

		logger.Debug($"removed colored cloud for {Name}");
	}

	/// <summary>
	/// Keeps the cloud toy but empties it and flags it invalid, rather than deleting it.
	/// </summary>
	private void InvalidateColoredCloud()
	{
		var cloud = GetColoredCloud();
		if (cloud == null)
			return;

		cloud.Clear();
		cloud.Valid = false;
	}

	#region IComputeRegionalValuesOutput

	/// <summary>
	/// Delegates to the behavior when it supports regional values, and otherwise returns an empty
	/// list.
	/// </summary>
	public List<NVector3> GetDeltasForRegion(NVector3 center, double radius)
	{
		if (Behavior is IComputeRegionalValuesOutput icrvb)
			return icrvb.GetDeltasForRegion(center, radius);

		return new List<NVector3>();
	}

	public (bool X, bool Y, bool Z) GetComponentsInUse()
	{
		// Defaults to all three axes when the behavior does not report components.
		return ((Behavior as IComputeRegionalValuesOutput)?
			.GetComponentsInUse()) ?? (true, true, true);
	}
	#endregion


	public List<Cloud> GetInputClouds()
	{
		var input = GetActualInputBucket();
		// Clouds are collected in order at any depth of containers under the actual bucket.
		return input.GetSpecificChildToysAndDrillContainersOrdered<Cloud>();
	}

	public List<List<int>> GetOutlierIndices(MetrologyBuilding bld, List<Cloud> inputClouds, double outlierThreshold)
	{
		return Behavior.GetOutlierIndices(bld, this, inputClouds, outlierThreshold);
	}

	public ISetToleranceDeviation GetTolerance()
	{
		return Behavior.Settings.GetTolerance();
	}

	/// <summary>
	/// The explicit interface member returns the same tolerance object as the public GetTolerance.
	/// </summary>
	ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
	{
		return GetTolerance();
	}

	public void SetupTolerances(IDefaultTolerances defaultTolerances)
	{
		Behavior.Settings.SetupTolerances(defaultTolerances);
	}
}
