using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands.SPC
{
    /// <summary>
    /// Serializes a set of toys and their view models once, then deserializes fresh copies for each
    /// batch from the same stream.
    /// </summary>
    [Blur("DuplicationSerializer")]
    public class DuplicationSerializer : IBlurSerializable, IDisposable
    {
        private IFacade _facade;
        private MemoryStream _ms;
        private GarsaliaDuplicationUserInfo _userInfo;
        private Func<GARSALIA.Data.Framework.Cubby, bool> _cubbiesToExcludeFunc;

        // These are tied together by index and are only populated in the original instance, not the duplicates.
        private List<MetrologyBuildingToy> _toyList;
        /// <summary>
        /// A null entry means the toy has no view model; the index still lines up with _toyList.
        /// </summary>
        private List<IToyViewModel> _vmList;

        // ------------------- variables that are initialized in the PrepareNewDuplicateSet method. This is so the duplicationSerializer can be used in repeated batches. Each batch needs the serialized toyId's to remain the same.
        /// <summary>
        /// Map source toys to their new duplicated counterparts.
        /// </summary>
        private Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> _sourceToTargetToyLookup;

        /// <summary>
        /// Map source VMs to their new duplicated counterparts.
        /// </summary>
        private Dictionary<IToyViewModel, IToyViewModel> _sourceToTargetVmLookup;

        /// <summary>
        /// toys that were actually used for a duplicated cubby.
        /// </summary>
        private List<MetrologyBuildingToy> _activatedTargetToys;

        /// <summary>
        /// View models that were registered for a duplicated cubby, mapped to their source view models.
        /// </summary>
        private Dictionary<IToyViewModel, IToyViewModel> _activatedTargetVms;
        // -------------------


        /// <summary>
        /// Create serialized duplication set.
        /// <para>All Toys that can be duplicated below the given parents and all associated ViewModels are serialized as part of this constructor.</para>
        /// <para>Call <see cref="PrepareNewDuplicateSet"/> and then retrieve target duplicated Toys and ViewModels (using <see cref="GetTargetToyAndPrepareViewModel"/> method) as needed.</para>
        /// </summary>
        /// <param name="facade">The app Facade that the duplicate set will belong to.</param>
        /// <param name="sourceParentToys">Toys at/below which to create duplicates.</param>
        /// <param name="userInfo">User info object that governs duplication behavior.</param>
        /// <param name="cubbiesToExcludeFunc">Optional predicate function for cubbies to exclude from duplication. If returns true, will exclude this cubby and its children from duplication.</param>
        public DuplicationSerializer(IFacade facade, List<MetrologyBuildingToy> sourceParentToys, GarsaliaDuplicationUserInfo userInfo, Func<GARSALIA.Data.Framework.Cubby, bool> cubbiesToExcludeFunc = null)
        {
            _facade = facade;
            _userInfo = userInfo;
            _cubbiesToExcludeFunc = cubbiesToExcludeFunc;

            // Get all MetrologyBuildingToys that were passed in or are nested below passed-in toys that can be duplicated as children.
            HashSet<MetrologyBuildingToy> sourceToys = new HashSet<MetrologyBuildingToy>();
            // Each parent is always included, even if it would fail the filters applied to its
            // descendants.
            foreach (var sourceParentToy in sourceParentToys)
            {
                sourceToys.Add(sourceParentToy);
                var cubby = sourceParentToy.GetAllDescendents(false, false, true);
                var excludedCubbies = new HashSet<GARSALIA.Data.Framework.Cubby>();
                if (_cubbiesToExcludeFunc != null)
                {
                    foreach (var excludedCandidate in cubby)
                    {
                        if (!_cubbiesToExcludeFunc(excludedCandidate))
                            continue;
                        excludedCubbies.Add(excludedCandidate);
                        if (excludedCandidate.GetToy() is MetrologyBuildingToy excludedToy)
                            excludedCubbies.UnionWith(excludedToy.GetAllDescendents(false, false, true));
                    }
                }
                foreach (var descendent in cubby)
                {
                    var toy = descendent.GetToy();

                    // Avoid adding scanpasses if duplicating measurements isn't on.
                    if (!userInfo.DuplicateMeasurements && toy is ScanPassToy)
                        continue;
                    // Measurements are skipped unless duplicating measurements is enabled, in the
                    // same way as scan passes.
                    if (!userInfo.DuplicateMeasurements && toy is PhysicalToy && ((PhysicalToy)toy).IsMeasurement())
                        continue;

                    // Returning true for a cubby excludes that cubby and its children from
                    // duplication.
                    if (excludedCubbies.Contains(descendent))
                        continue;

                    if (!(toy is MetrologyBuildingToy metToy)) // Don't add non-metrology toys like MessageToy...
                        continue;
                    if (!metToy.CanBeDuplicatedAsChild)
                        continue;

                    sourceToys.Add(metToy);
                }
            }
            // The HashSet removes toys reached from more than one parent, and the list fixes an
            // order that the copies are later paired by.
            _toyList = sourceToys.ToList();
            _vmList = _toyList.Select(t => _facade.ViewModelManager.ViewModelForToy(t)).ToList();

            _ms = new MemoryStream();
            // Serialization happens once, here; each later batch reads the same bytes, so the toy
            // ids in the stream stay the same between batches.
            BlurSerializer.Serialize(_ms, this, false, userInfo);
        }

        public void Serialize(BlurSerializer s)
        {
            s.WriteObjects(_toyList);
            s.WriteObjects(_vmList);
        }

        /// <summary>
        /// Used during deserialization and fills only the two lists. Facade, stream and lookups
        /// stay null, so a copy is only a carrier for its lists.
        /// </summary>
        protected DuplicationSerializer(BlurSerializer s)
        {
            _toyList = s.ReadObjectList<MetrologyBuildingToy>();
            _vmList = s.ReadObjectList<IToyViewModel>();
        }

        public void Dispose()
        {
            _ms.Dispose();
        }
        
        /// <summary>
        /// Call this method if the duplication set will be used for multiple batches. Sets the target objects to be re-constructed so re can activate them again.
        /// </summary>
        public void PrepareNewDuplicateSet()
        {
            _sourceToTargetToyLookup = new Dictionary<MetrologyBuildingToy, MetrologyBuildingToy>();
            _sourceToTargetVmLookup = new Dictionary<IToyViewModel, IToyViewModel>();
            _activatedTargetToys = new List<MetrologyBuildingToy>();
            _activatedTargetVms = new Dictionary<IToyViewModel, IToyViewModel>();
            // The stream is rewound so each batch deserializes a complete new set.
            _ms.Position = 0;
            var newDupSet = (DuplicationSerializer)BlurSerializer.Deserialize(_ms, false, _userInfo);

            // Store the toys' and VMs' duplicated counterparts.
            for (int i = 0; i < _toyList.Count; i++)
            {
                // Source and copy are paired by index, which is valid because the copy was read
                // back from this instance's own list order.
                _sourceToTargetToyLookup.Add(_toyList[i], newDupSet._toyList[i]);
            }
            for (int i = 0; i < _vmList.Count; i++)
            {
                // Null source view models are skipped, so view-model lookups only cover toys that
                // had one.
                if(_vmList[i] != null)
                    _sourceToTargetVmLookup.Add(_vmList[i], newDupSet._vmList[i]);
            }
            
            // Do post-processing on duplicate Toys and ViewModels.

            foreach (var pair in _sourceToTargetToyLookup.ToList())
            {
                // Fix ICanBeComputableOutput.MyComputable if source toy it was outputting to was also duplicated.
                var sourceToy = pair.Key;
                var duplicatedToy = pair.Value;

                // The output link is redirected to the duplicated computable, or cleared when that
                // computable was not duplicated.
                UpdateMyComputableIfAppropriate(sourceToy, duplicatedToy, _sourceToTargetToyLookup);

                if (_userInfo.LockDuplicates)
                    duplicatedToy.Locked = true;

                if (duplicatedToy is IDuplicationPostProcessing postProcessing)
                    postProcessing.DuplicationPostProcessing(sourceToy, _sourceToTargetToyLookup, _userInfo);
            }

            foreach (var kvp in _sourceToTargetVmLookup)
            {
                var sourceVm = kvp.Key;
                var duplicatedVm = kvp.Value;

                // Each copied view model is bound to the copied toy; this throws if the source
                // view model's toy is not in the toy lookup.
                duplicatedVm.SetToy(_sourceToTargetToyLookup[(MetrologyBuildingToy)sourceVm.GetToy()]);
                duplicatedVm.Facade = _facade; // In case the duplicated toy was at the top level, facade wouldn't have been set in ViewModelManager.
                if (duplicatedVm is ICriteria duplicatedCriteria)
                    duplicatedCriteria.ActiveCriteria.DuplicationPostProcessing(_sourceToTargetToyLookup);

                // Post-processing
                if(duplicatedVm is IVmDuplicationPostProcessing postProc)
                    postProc.DuplicationPostProcessing(sourceVm, _sourceToTargetToyLookup, _sourceToTargetVmLookup, _userInfo);
            }
        }

        /// <summary>
        /// Fix ICanBeComputableOutput.MyComputable if source toy it was outputting to is also duplicated.
        /// </summary>
        private static void UpdateMyComputableIfAppropriate(MetrologyBuildingToy sourceToy, MetrologyBuildingToy targetToy, Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup)
        {
            if (sourceToy is ICanBeComputableOutput computableOutput && computableOutput.MyComputable != null)
            {
                // For example, with A outputting to B, duplicating both makes A' output to B';
                // duplicating only A leaves A' with no computable.
                if (sourceToTargetLookup.ContainsKey((MetrologyBuildingToy)computableOutput.MyComputable))
                {
                    ((ICanBeComputableOutput)targetToy).MyComputable = (IComputable)sourceToTargetLookup[(MetrologyBuildingToy)computableOutput.MyComputable];
                } else {
                    ((ICanBeComputableOutput)targetToy).MyComputable = null;
                }
            }
        }

        /// <summary>
        /// Throws if PrepareNewDuplicateSet has not been called, because the lookup is still null.
        /// </summary>
        public bool IsSourceToyDuplicated(MetrologyBuildingToy sourceToy)
        {
            return _sourceToTargetToyLookup.ContainsKey(sourceToy);
        }

        /// <summary>
        /// Get the duplicated (target) version of the requested source toy. Also the associated ViewModel of the target toy is set and registered in the ViewModelManager. This makes this decoupled method tightly coupled to UI logic...
        /// </summary>
        /// <param name="sourceToy">The original Toy for which to retrieve the duplicated target Toy.</param>
        public MetrologyBuildingToy GetTargetToyAndPrepareViewModel(MetrologyBuildingToy sourceToy)
        {
            if (_sourceToTargetToyLookup == null)
                throw new System.InvalidOperationException("PrepareNewDuplicateSet must be called before GetTargetToyAndPrepareViewModel.");
                
            // Throws KeyNotFoundException when the source toy was filtered out of duplication.
            var targetToy = _sourceToTargetToyLookup[sourceToy];
            // Repeated calls for the same toy record it once.
            if (!_activatedTargetToys.Contains(targetToy))
                _activatedTargetToys.Add(targetToy);

            // The Toy might also have an associated ViewModel that should be registered. The ViewModel also needs to be initialized with the correct Facade and Toy!
            var sourceVm = _facade.ViewModelManager.ViewModelForToy(sourceToy);
            if (sourceVm != null && _sourceToTargetVmLookup.TryGetValue(sourceVm, out var targetVm))
            {
                // Each target view model is registered with the ViewModelManager at most once per
                // batch.
                if (!_activatedTargetVms.ContainsKey(targetVm))
                {
                    _facade.ViewModelManager.AddNewViewModelsToPreMadeLookup(new Dictionary<Toy, IToyViewModel> { { targetVm.GetToy(), targetVm } });
                    _activatedTargetVms.Add(targetVm, sourceVm); // Keep track of view models that were registered with the ViewModelManager!!!
                }
            }
            
            return targetToy;
        }

        /// <summary>
        /// Returns the set of duplicated toys that were reconstructed (e.g. from <see cref="GetTargetToyAndPrepareViewModel"/>).
        /// </summary>
        public List<MetrologyBuildingToy> GetActivatedToys()
        {
            return _activatedTargetToys.ToList();
        }

        /// <summary>
        /// Returns the set of view models that were registered with the ViewModelManager (from <see cref="GetTargetToyAndPrepareViewModel"/>).
        /// </summary>
        public List<IToyViewModel> GetActivatedViewModels()
        {
            return _activatedTargetVms.Keys.ToList();
        }

        /// <summary>
        /// Returns null for view models that were never activated in this batch.
        /// </summary>
        public IToyViewModel GetSourceVmFromActivatedTarget(IToyViewModel activatedTargetVm)
        {
            if (_activatedTargetVms.TryGetValue(activatedTargetVm, out var sourceVm))
                return sourceVm;
            else
                return null;
        }
    }
}
