/*
 * Abstract base for dimension toys that measure the contents of an input bucket, optionally in a
 * frame of reference, and produce one output child per component: X, Y, Z, XY, XZ, YZ and ThreeD.
 * Subclasses supply Compute, the criteria in a frame, the nominal value and the per-component
 * create-or-delete step, which PrepareOutputsForComputation calls for all seven components.
 * Tolerances, nominal overrides, a custom toleranced criteria set, a frozen flag and
 * characteristic id settings are saved under a versioned schema, and older layouts are converted
 * on load. While the toy is attached to a building it listens for working-frame changes and
 * schedules its own recomputation.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Tolerance.Criteria;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys
{
    [Blur("DimensionFeatureToy", 7)]
    public abstract class DimensionFeatureToy : MetrologyBuildingToy, IMeasurementTarget, IComputable, IToyWithTolerancedCriteriaSet, ICalloutTarget, IOverrideCriteriaNominals, IHaveCustomTolerancedCriteriaSet, IDisposable, IDuplicationPostProcessing
    {
        protected DimensionFeatureToy()
        {
        }

        private static readonly List<PrescribedChild> _prescribedInputs = new List<PrescribedChild>() { PrescribedChild.SetOfInputs, PrescribedChild.FrameOfReference };
        private static readonly List<PrescribedChild> _prescribedOutputs = new List<PrescribedChild>() { PrescribedChild.X, PrescribedChild.Y, PrescribedChild.Z, PrescribedChild.XY, PrescribedChild.XZ, PrescribedChild.YZ, PrescribedChild.ThreeD };

        /// <summary>
        /// Both explicit IComputable members forward to the MetrologyBuildingToy base
        /// implementations.
        /// </summary>
        Toy IComputable.GetPrescribedChildsToy(PrescribedChild pc)
        {
            return base.GetPrescribedChildsToy(pc);
        }

        Cubby IComputable.GetPrescribedChild(PrescribedChild pc)
        {
            return base.GetPrescribedChild(pc);
        }

        /// <summary>
        /// Defaults to ThreeD; FrameOfRefIsNotValid decides from these flags whether an invalid
        /// frame matters.
        /// </summary>
        public DimensionComponent ShownComponents = DimensionComponent.ThreeD;

        public abstract List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfRef);

        public abstract string Compute(ComputeInformation p0);

        public abstract double? GetNominalValue();

        public CharacteristicsIdSettings CharacteristicsIdSettings { get; } = new();

        protected DimensionFeatureToy(BlurSerializer s) : base(s)
        {
            // The saved schema version decides which legacy blocks are present in the stream. For
            // example, version 3 consumes the extra flag, reads a ToleranceSet, reads overrides
            // keyed by Criteria and the obsolete criteria set. It then reads no frozen flag and no
            // settings, so CharacteristicsIdSettings keeps its fresh default.
            var version = s.GetSavedSchema(this);

            bool hasObsoleteNominalOverrideSet = version < 3;
            bool hasObsoleteCriteriaNominalOverrides = version < 4;
            bool hasObsoleteCriteriaTolerances = version < 4;
            bool hasCharacteristicsIdSettings = version >= 7;

            ShownComponents = s.Read<DimensionComponent>();

            if (version < 1)
            {
                var frameToy = (FrameToy?)s.ReadObject();
                if (frameToy is not null)
                    SetFrameOfReference(frameToy);
            }

            Dirty = s.ReadBool();
            if (version < 5)
            {
                // Streams older than version 5 carry a flag at this position; it must be read so
                // that the later reads line up.
                bool dimensionLimitsNeedAlignment = s.ReadBool();
            }
            InvalidComputationReason = s.ReadString();
            if (hasObsoleteCriteriaTolerances)
            {
                var set = (ToleranceSet?)s.ReadObject();
                // A null legacy set leaves the field null; the CriteriaTolerances getter later
                // turns that into an empty dictionary.
                _criteriaTolerances = set?.Convert();
            }
            else
            {
                _criteriaTolerances = s.ReadGarsaliaThreadSafeDictionaryObOb<CriteriaId, ISetHighTolerance>();
            }

            if (hasObsoleteNominalOverrideSet)
            {
                var set = (NominalOverrideSet?)s.ReadObject();
                _criteriaNominalOverrides = set?.ConvertToDictionary();
            }
            else if (hasObsoleteCriteriaNominalOverrides)
            {
                var snapFormat = s.ReadDictionary<Criteria, double>();
                // Old keys of type Criteria are wrapped as CriteriaId so that every version ends
                // up with the same dictionary shape.
                _criteriaNominalOverrides = snapFormat?.ToDictionary(o => new CriteriaId(o.Key), o => o.Value);
            }
            else
            {
                _criteriaNominalOverrides = s.ReadDictionaryObValue<CriteriaId, double>();
            }

            // Versions 0 and 1 contain neither kind of set, so the field stays null until the
            // CustomTolerancedCriteriaSet getter creates an empty list.
            bool hasObsoleteTolerancedCriteriaSet = version >= 2 && version < 4;
            bool hasCustomTolerancedCriteriaSet = version >= 4;
            if (hasObsoleteTolerancedCriteriaSet)
            {
                var tcset = (TolerancedCriteriaSet_obsolete?)s.ReadObject();
                _customTolerancedCriteriaSet = tcset?.CriteriaList;
            }
            else if (hasCustomTolerancedCriteriaSet)
            {
                _customTolerancedCriteriaSet = s.ReadObjectList<ITolerancedCriteriaDouble>();
            }

            if (version >= 6)
            {
                IsFrozen = s.ReadBool();
            }

            if (hasCharacteristicsIdSettings)
            {
                CharacteristicsIdSettings = (CharacteristicsIdSettings)s.ReadObject()!;
            }
        }

        /// <summary>
        /// Always writes the current layout. The order must match the version-7-and-later path of
        /// the constructor: components, dirty flag, reason, tolerances, overrides, custom set,
        /// frozen flag, settings.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(ShownComponents);
            s.Write(Dirty);
            s.Write(InvalidComputationReason);
            s.WriteDictionaryObOb(CriteriaTolerances);
            s.WriteDictionaryObValue(CriteriaNominalOverrides);
            s.WriteObjects(_customTolerancedCriteriaSet);
            s.Write(IsFrozen);
            s.Write(CharacteristicsIdSettings);
        }


        /// <summary>
        /// Holds a closure that unsubscribes from the converter of the same building that was
        /// subscribed to, so detaching does not depend on looking the building up again.
        /// </summary>
        private Action? _removeEventSubscription = null;

        /// <summary>
        /// Casts the building to MetrologyBuilding, so attaching to any other building type throws
        /// InvalidCastException.
        /// </summary>
        public override void OnToyAttachedToBuilding(Building building)
        {
            base.OnToyAttachedToBuilding(building);
            ((MetrologyBuilding)building).Converter.OnWorkingFrameChanged += this.OnWorkingFrameChanged;
            _removeEventSubscription = () => 
            {
                ((MetrologyBuilding)building).Converter.OnWorkingFrameChanged -= this.OnWorkingFrameChanged;
            }
            ;
        }

        /// <summary>
        /// Static and mutable, so a change to it applies to every dimension toy at once.
        /// </summary>
        public static double NearParallelFactor = 0.05;

        public bool IsFrozen { get; set; }
        public bool Dirty { get; set; }
        public string? InvalidComputationReason { get; set; }

        /// <summary>
        /// Unsubscribes and clears the closure before the base detach, so a later detach does not
        /// unsubscribe a second time.
        /// </summary>
        public override void OnToyWillDetachFromBuilding()
        {
            _removeEventSubscription?.Invoke();
            _removeEventSubscription = null;
            base.OnToyWillDetachFromBuilding();
        }

        /// <summary>
        /// Ignores both frame arguments, marks this toy dirty and requests a sweep with a default
        /// CancellationToken, which can never be cancelled.
        /// </summary>
        private void OnWorkingFrameChanged(FrameToy _, FrameToy __)
        {
            var computeEngine = GetBuilding().ComputeEngine;
            computeEngine.MarkDirty(this);
            computeEngine.RequestSweep(new CancellationToken());
        }

        /// <summary>
        /// Returns true only when a frame is assigned, that frame is not valid, and ShownComponents
        /// has at least one of the six axis or plane flags; the ThreeD flag is not tested. With no
        /// frame assigned it always returns false.
        /// </summary>
        protected bool FrameOfRefIsNotValid()
        {
            var frameToy = GetFrameOfReference();
            if (frameToy is not null && frameToy.Valid is false)
            {
                if (ShownComponents.HasFlag(DimensionComponent.X))
                {
                    return true;
                }
                else if (ShownComponents.HasFlag(DimensionComponent.Y))
                {
                    return true;
                }
                else if (ShownComponents.HasFlag(DimensionComponent.Z))
                {
                    return true;
                }
                else if (ShownComponents.HasFlag(DimensionComponent.XY))
                {
                    return true;
                }
                else if (ShownComponents.HasFlag(DimensionComponent.XZ))
                {
                    return true;
                }
                else if (ShownComponents.HasFlag(DimensionComponent.YZ))
                {
                    return true;
                }
            }
            return false;
        }

        private GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance>? _criteriaTolerances;

        /// <summary>
        /// Created lazily, so callers never see null, even after loading a stream that held no
        /// tolerances.
        /// </summary>
        public GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> CriteriaTolerances
            => _criteriaTolerances ??= new GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance>();

        private Dictionary<CriteriaId, double>? _criteriaNominalOverrides;

        /// <summary>
        /// The setter accepts null; the next get then replaces it with an empty dictionary.
        /// </summary>
        public Dictionary<CriteriaId, double> CriteriaNominalOverrides
        {
            get => _criteriaNominalOverrides ??= new Dictionary<CriteriaId, double>();
            set => _criteriaNominalOverrides = value;
        }

        /// <summary>
        /// Reads the ReferenceFrame slot, which is separate from the FrameOfReference slot used by
        /// GetFrameOfReference.
        /// </summary>
        public FrameToy? ReportingFrame =>
            (FrameToy?)GetPrescribedChild(PrescribedChild.ReferenceFrame)?.GetToy();

        /// <summary>
        /// Passing null removes the slot. Otherwise the slot is created if needed, its toy is
        /// swapped with children moved, and the cubby is marked dirty.
        /// </summary>
        public void SetReportingFrameOfReference(FrameToy? frameOfRef)
        {
            if (frameOfRef is null)
            {
                RemoveReportingFrameOfReference();
                return;
            }

            var cubby = GetPrescribedChildOrAdd(PrescribedChild.ReferenceFrame);
            cubby.ReplaceToy(frameOfRef, true, ToySwapChildrenAction.Move);
            cubby.MarkDirty();
        }

        /// <summary>
        /// Does nothing when there is no slot. If the toy has no building, the slot is also left in
        /// place.
        /// </summary>
        private void RemoveReportingFrameOfReference()
        {
            var cubby = GetPrescribedChild(PrescribedChild.ReferenceFrame);
            if (cubby is null)
                return;

            GetBuilding()?.RemoveCubby(cubby);
        }

        /// <summary>
        /// Assumes MakeRequiredChildren has already created the SetOfInputs slot; the cast throws
        /// if that slot holds another toy type.
        /// </summary>
        public InputBucket GetInputBucket()
        {
            return (InputBucket)GetPrescribedChildsToy(PrescribedChild.SetOfInputs)!;
        }

        /// <summary>
        /// Maps each single component to its output slot and throws for any other value. When
        /// makeIfNeeded is false the result can be null despite its non-null type.
        /// </summary>
        public Toy GetDimension(DimensionComponent component, bool makeIfNeeded)
        {
            PrescribedChild pc;
            switch (component)
            {
                case DimensionComponent.X:
                    pc = PrescribedChild.X;
                    break;
                case DimensionComponent.Y:
                    pc = PrescribedChild.Y;
                    break;
                case DimensionComponent.Z:
                    pc = PrescribedChild.Z;
                    break;
                case DimensionComponent.XY:
                    pc = PrescribedChild.XY;
                    break;
                case DimensionComponent.XZ:
                    pc = PrescribedChild.XZ;
                    break;
                case DimensionComponent.YZ:
                    pc = PrescribedChild.YZ;
                    break;
                case DimensionComponent.ThreeD:
                    pc = PrescribedChild.ThreeD;
                    break;
                default:
                    throw new InvalidOperationException();
            }

            if (makeIfNeeded is false)
            {
                return GetPrescribedChildsToy(pc)!;
            }
            return GetPrescribedChildsToyOrAdd(pc);
        }

        /// <summary>
        /// Only the input slot is created up front; frames and outputs are added on demand.
        /// </summary>
        public override void MakeRequiredChildren()
        {
            MakePrescribedChild(PrescribedChild.SetOfInputs);
        }

        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            // The reference frame and the frame of reference are optional slots, so they are created
            // empty rather than through the base factory; their setters supply the frame.
            if (pc == PrescribedChild.ReferenceFrame || pc == PrescribedChild.FrameOfReference)
            {
                return AddEmptyPrescribedCubby(pc);
            }
            return base.MakePrescribedChild(pc);
        }

        public FrameToy? GetFrameOfReference()
        {
            return (FrameToy?)GetPrescribedChildsToy(PrescribedChild.FrameOfReference);
        }

        /// <summary>
        /// A null frame removes an existing slot, but only when a building is present; a null frame
        /// with no slot does nothing. A non-null frame creates the slot if it is missing, swaps the
        /// toy in and marks the slot dirty in the compute engine.
        /// </summary>
        public void SetFrameOfReference(FrameToy? newFrameOfRef)
        {
            var building = GetBuilding();
            var porCubby = GetPrescribedChild(PrescribedChild.FrameOfReference);

            if (porCubby is not null && newFrameOfRef is null)
            {
                if (building is not null)
                {
                    building.RemoveCubby(porCubby);
                }
                return;
            }

            if (newFrameOfRef is not null)
            {
                if (porCubby is null)
                {
                    porCubby = GetPrescribedChildOrAdd(PrescribedChild.FrameOfReference);
                }
                porCubby.ReplaceToy(newFrameOfRef, true, ToySwapChildrenAction.Move);
                building?.ComputeEngine.MarkDirty(porCubby);
            }
        }

        /// <summary>
        /// Both methods return the same static list for every instance.
        /// </summary>
        public IReadOnlyList<PrescribedChild> GetPrescribedInputs()
        {
            return _prescribedInputs;
        }

        public IReadOnlyList<PrescribedChild> GetPrescribedOutputs()
        {
            return _prescribedOutputs;
        }

        public HashSet<Toy> GetOutputs()
        {
            return this.DefaultComputedDependents();
        }

        public HashSet<Toy> GetInputs()
        {
            return this.DefaultInputs();
        }

        /// <summary>
        /// Unlike GetDimension, any value that is not a single axis or plane falls through to
        /// ThreeD instead of throwing. A toy is removed only if the slot holds one.
        /// </summary>
        protected void DeleteDimension(DimensionComponent component, IRemoveFromBuilding toyRemover)
        {
            PrescribedChild pc;
            switch (component)
            {
                case DimensionComponent.X:
                    pc = PrescribedChild.X;
                    break;
                case DimensionComponent.Y:
                    pc = PrescribedChild.Y;
                    break;
                case DimensionComponent.Z:
                    pc = PrescribedChild.Z;
                    break;
                case DimensionComponent.XY:
                    pc = PrescribedChild.XY;
                    break;
                case DimensionComponent.XZ:
                    pc = PrescribedChild.XZ;
                    break;
                case DimensionComponent.YZ:
                    pc = PrescribedChild.YZ;
                    break;
                default:
                    pc = PrescribedChild.ThreeD;
                    break;
            }
            Toy? toy = GetPrescribedChildsToy(pc);
            if (toy is not null)
            {
                toyRemover.RemoveToys(toy.Yield());
            }
        }

        protected abstract void DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent component, IRemoveFromBuilding toyRemover);

        /// <summary>
        /// The measurement target is the input bucket itself, not this toy.
        /// </summary>
        public MetrologyBuildingToy GetMeasurementTarget()
        {
            return GetInputBucket();
        }

        public HashSet<MetrologyBuildingToy> GetMeasuredToys()
        {
            return GetMeasuredToysInternal();
        }

        /// <summary>
        /// Adds the point toys found in the bucket, searching inside containers, to the counts
        /// reported by nested measurement targets. For example, 3 points and one nested target
        /// reporting 4 give 7.
        /// </summary>
        public int GetMeasurementCount()
        {
            var inputBucket = GetInputBucket();
            return inputBucket.GetChildToysOfTypeAndDrillContainers<PointToy>().Count + inputBucket.GetChildToysOfTypeAndDrillContainers<IMeasurementTarget>().Sum(mt => mt.GetMeasurementCount());
        }

        public bool SinglePointMeasurement => false;

        public bool CanUseTargets => true;

        public bool CanUseClouds => false;

        /// <summary>
        /// Runs the subclass step for all seven components in a fixed order; each call decides on
        /// its own whether its output is created, deleted or invalidated.
        /// </summary>
        protected virtual void PrepareOutputsForComputation(IRemoveFromBuilding toyRemover)
        {
            DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent.X, toyRemover);
            DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent.Y, toyRemover);
            DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent.Z, toyRemover);
            DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent.XY, toyRemover);
            DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent.XZ, toyRemover);
            DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent.YZ, toyRemover);
            DeleteOrCreateAndInvalidateAsNeeded(DimensionComponent.ThreeD, toyRemover);
        }

        public List<ITolerancedCriteriaDouble> CustomTolerancedCriteriaSet
        {
            get => _customTolerancedCriteriaSet ??= new List<ITolerancedCriteriaDouble>();
        }

        private bool _disposed;

        private List<ITolerancedCriteriaDouble>? _customTolerancedCriteriaSet;

        /// <summary>
        /// SuppressFinalize follows the standard dispose pattern; the private overload does all the
        /// work.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls no-ops. Only the disposing path unsubscribes
        /// from the working-frame event.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (!disposing)
            {
                return;
            }

            _removeEventSubscription?.Invoke();
        }

        /// <summary>
        /// Uses the source-to-target lookup to remap the references in CharacteristicsIdSettings
        /// from the source toys to their duplicates.
        /// </summary>
        public void DuplicationPostProcessing(MetrologyBuildingToy sourceToy, Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup, GarsaliaDuplicationUserInfo duplicationOptions)
        {
            CharacteristicsIdSettings.UpdateRelatesToForNewContext(sourceToTargetLookup);
        }
    }
}
