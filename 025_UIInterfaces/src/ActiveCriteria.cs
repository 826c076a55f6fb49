using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UI.Interfaces
{
    [Blur("ActiveCriteria", 0)]
    public class ActiveCriteria : IBlurSerializable, INotifyPropertyChanged, IActiveCriteria
    {
        /// <summary>
        /// Defaults keyed by criteria type; an id with no entry here starts inactive.
        /// </summary>
        private Dictionary<Criteria, bool> _activeStartingStates;
        /// <summary>
        /// Current on/off state per id, filled lazily by IsActive. It is also the lock object for
        /// every read and write in this class.
        /// </summary>
        private readonly GarsaliaThreadSafeDictionary<CriteriaId, bool> _active;
        // to keep backwards compatability and not break anything when old settings are carried to this, need to track items
        // that have been changed away from the default / starting state
        // we don't change them when defaults change.
        private HashSet<CriteriaId> _changedFromDefaults;

        public ActiveCriteria(Dictionary<Criteria, bool> activeStartingStates, GarsaliaThreadSafeDictionary<CriteriaId, bool>? active = null, HashSet<CriteriaId>? changedFromDefaults = null)
        {
            _activeStartingStates = activeStartingStates;
            _active = active ?? new GarsaliaThreadSafeDictionary<CriteriaId, bool>();
            _changedFromDefaults = changedFromDefaults ?? new HashSet<CriteriaId>();
        }

        public void Serialize(BlurSerializer s)
        {
            // Only current states and the changed set are written; starting states are not saved
            // and must be supplied again after load.
            s.WriteDictionaryObValue(_active);
            s.WriteObjects(_changedFromDefaults);
        }

        protected ActiveCriteria(BlurSerializer s)
        {
            // This leaves _activeStartingStates unset, so starting states must be supplied with
            // SetOrAddActiveStartingStates before IsActive meets an unknown id.
            _active = s.ReadGarsaliaThreadSafeDictionaryObValue<CriteriaId, bool>();
            _changedFromDefaults = s.ReadObjectHashSet<CriteriaId>();
        }

        [Obsolete]
        public void ReplaceCriteriaInActiveDictionary(Criteria oldCriteria, Criteria newCriteria)
        {
            // The keys are copied to a list because the loop removes and adds entries. Only the
            // first id whose Tag matches is replaced.
            foreach (CriteriaId criteria in _active.Keys.ToList())
            {
                if (criteria.Tag == oldCriteria)
                {
                    var wasActive = _active[criteria];
                    _active.Remove(criteria);
                    var newId = new CriteriaId(newCriteria);
                    _active.Add(newId, wasActive);
                    break;
                }
            }
            // Recreate the old as an ID in order to remove it
            var oldId = new CriteriaId(oldCriteria);
            if (_changedFromDefaults.Contains(oldId))
            {
                _changedFromDefaults.Remove(oldId);
                _changedFromDefaults.Add(new CriteriaId(newCriteria));
            }
        }

        public void DuplicationPostProcessing(Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup)
        {
            lock (_active)
            {
                // The entries are snapshotted first because each key is removed and re-added with
                // its duplicated relationships, keeping its value.
                foreach (var item in _active.ToList())
                {
                    _active.Remove(item.Key);
                    _active.Add(item.Key.UpdateRelatesToForDuplication(sourceToTargetLookup), item.Value);
                }
            }

            // The changed set is remapped the same way so that user overrides still match the new
            // ids. This loop runs outside the lock.
            foreach (var item in _changedFromDefaults.ToList())
            {
                _changedFromDefaults.Remove(item);
                _changedFromDefaults.Add(item.UpdateRelatesToForDuplication(sourceToTargetLookup));
            }
        }

        public void SetActive(CriteriaId id, bool isActive)
        {
            lock (_active)
            {
                SetActive_Internal(id, isActive);
                // Any explicit set marks the id as user-owned, even when the value equals the
                // default, so later default changes leave it alone.
                _changedFromDefaults.Add(id);
            }
            // The event carries the method name rather than a property name.
            OnPropertyChanged(nameof(SetActive));
        }

        private void SetActive_Internal(CriteriaId id, bool isActive)
        {
            lock (_active)
            {
                _active[id] = isActive;
            }
        }

        public bool IsActive(CriteriaId id)
        {
            lock (_active)
            {
                // The first query of an unknown id stores its starting state, so later default
                // changes can reach it through ApplyDefaultsToAnyUnchanged.
                if (!_active.TryGetValue(id, out var isActive))
                {
                    isActive = GetActiveStartingState(id.Tag);
                    _active[id] = isActive;
                }

                return isActive;
            }
        }

        public void Clear()
        {
            lock (_active)
            {
                _active.Clear();
                // Clearing the changed set as well makes every id follow the defaults again.
                _changedFromDefaults.Clear();               
                OnPropertyChanged(nameof(Clear));
            }
        }

        private bool GetActiveStartingState(Criteria tag)
        {
            if (_activeStartingStates.TryGetValue(tag, out var isActive))
            {
                return isActive;
            }
            return false;
        }


        public void SetOrAddActiveStartingState(Criteria tag, bool state)
        {
            // A copy is edited so the dictionary held by the caller is never changed.
            var startingStates = new Dictionary<Criteria, bool>(_activeStartingStates);
            startingStates[tag] = state;
            SetOrAddActiveStartingStates(startingStates);
        }

        public void SetOrAddActiveStartingStates(Dictionary<Criteria, bool> startingStates)
        {
            lock (_active)
            {
                // The caller's dictionary is kept by reference; later outside edits to it affect
                // ids that are read after that point.
                _activeStartingStates = startingStates;
                ApplyDefaultsToAnyUnchanged();
            }
        }

        private void ApplyDefaultsToAnyUnchanged()
        {
            lock (_active)
            {
                // Ids with an external relationship are skipped, so they keep the state they
                // already have.
                var activeWithoutAlignment = _active.Select(a => a.Key).Where(id => !id.HasExternalRelationship).ToList();

                foreach (var item in _activeStartingStates)
                {
                    var tag = item.Key;
                    var state = item.Value;
                    // Only the first matching id per tag is updated; other ids with the same tag
                    // keep their current value.
                    var found = activeWithoutAlignment.FirstOrDefault(active => active.Tag == tag);

                    if (found != null && !HasBeenChangedAwayFromDefault(found))
                    {
                        SetActive_Internal(found, state);
                    }
                }
            }
            OnPropertyChanged(nameof(ApplyDefaultsToAnyUnchanged));
        }

        private bool HasBeenChangedAwayFromDefault(CriteriaId id)
        {
            lock (_active)
            {
                return _changedFromDefaults.Contains(id);
            }
        }
        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
