/*
 * Keeps a map from criteria ids to characteristic id strings, plus a flag saying whether those ids
 * are in use, and writes both to a BlurSerializer and reads them back in the same order. SetId,
 * RemoveId and the flag setter raise Changed after each change, and
 * CreateCharacteristicsIdChangedObserver exposes that event as an observable. The constructors and
 * the key remapping in UpdateRelatesToForNewContext raise nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;

namespace GARSALIA.Data.Metrology
{
    [Blur("CharacteristicsIdSettings")]
    public class CharacteristicsIdSettings : IBlurSerializable
    {
        private readonly Dictionary<CriteriaId, string> _characteristicIds = new Dictionary<CriteriaId, string>();
        /// <summary>
        /// Each read wraps the live dictionary in a new read-only view, so later SetId or RemoveId
        /// calls show through it.
        /// </summary>
        public ReadOnlyDictionary<CriteriaId, string> CharacteristicIds => new ReadOnlyDictionary<CriteriaId, string>(_characteristicIds);

        public void UpdateRelatesToForNewContext(Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup)
        {
            // The keys are copied to a list first because the loop removes and re-adds entries,
            // which would break enumeration of the live key collection. If two old keys remap to
            // the same new key, the one handled later wins.
            foreach (CriteriaId id in _characteristicIds.Keys.ToList())
            {
                var characteristic = _characteristicIds[id];
                _characteristicIds.Remove(id);
                var newId = id.Id.UpdateRelatesToForDuplication(sourceToTargetLookup);
                _characteristicIds[newId] = characteristic;
            }
        }

        private bool _usingCharacteristicIds;

        public bool UsingCharacteristicIds
        {
            get => _usingCharacteristicIds;
            set { _usingCharacteristicIds = value; OnChanged(); }
        }

        public CharacteristicsIdSettings() { }

        public CharacteristicsIdSettings(Dictionary<CriteriaId, string> ids = null, bool usingCharacteristicIds = false)
            : this()
        {
            // The given dictionary is stored as is, so the caller's instance becomes the live map.
            _characteristicIds = ids ?? new Dictionary<CriteriaId, string>();
            _usingCharacteristicIds = usingCharacteristicIds;
        }

        protected CharacteristicsIdSettings(BlurSerializer s)
            : this(s.ReadDictionaryObString<CriteriaId>(), s.ReadBool()) { }

        public void Serialize(BlurSerializer s)
        {
            s.WriteDictionaryObString(_characteristicIds);
            s.Write(UsingCharacteristicIds);
        }

        public void SetId(CriteriaId criteriaId, string characteristicId)
        {
            // Values must be unique across all criteria. With {A: "C1"}, SetId(B, "C1") throws and
            // so does SetId(A, "C1"), while SetId(A, "C2") replaces A's value.
            if (_characteristicIds.ContainsValue(characteristicId))
            {
                throw new InvalidOperationException("ID already set!");
            }

            _characteristicIds[criteriaId] = characteristicId;
            OnChanged();
        }

        public void RemoveId(CriteriaId criteriaId)
        {
            // Changed is raised even when the key was absent and nothing was removed.
            _characteristicIds.Remove(criteriaId);
            OnChanged();
        }

        public event EventHandler Changed;

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public IObservable<EventArgs> CreateCharacteristicsIdChangedObserver()
        {
            // The first lambda adapts the reactive handler to an EventHandler; each subscription
            // attaches to Changed and disposing it detaches again.
            return Observable.FromEvent<EventHandler, EventArgs>(
                    handler => (_, e) => handler(e),
                    h => Changed += h,
                    h => Changed -= h);
        }
    }
}
