/*
 * Maps each criteria identifier to an active flag. On first lookup, an unseen identifier gets its
 * tag's default, and the class records which identifiers were set away from that default.
 * Instances come either from the public constructor with a defaults table or from the protected
 * constructor that reads saved data; Serialize always throws, so instances cannot be written back.
 * Changing a tag's default pushes the new state onto entries with that tag unless one was changed
 * by hand. ToActiveCriteria converts entries, defaults and changed set into an ActiveCriteria, and
 * all mutating paths lock this instance.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.Interfaces
{
    [Obsolete]
    [Blur(nameof(ActiveCriteriaSettings), 1)]
    public class ActiveCriteriaSettings : GarsaliaThreadSafeDictionary<UniqueCriteriaIdentifier, bool>, IBlurSerializable
    {
        /// <summary>
        /// Per-tag default state. It is used for identifiers not yet stored and to decide whether a
        /// set counts as a change from the default.
        /// </summary>
        Dictionary<Criteria, bool> _defaultActive;
        HashSet<UniqueCriteriaIdentifier>? _changedFromDefaults;
        /// <summary>
        /// Created empty on first access when nothing was loaded. Nothing in this class ever
        /// removes entries from it, so setting a value back to its default keeps the identifier
        /// listed.
        /// </summary>
        HashSet<UniqueCriteriaIdentifier> ChangedFromDefaults { get { return _changedFromDefaults ?? (_changedFromDefaults = new HashSet<UniqueCriteriaIdentifier>()); } }

        public void Serialize(BlurSerializer s)
        {
            throw new InvalidOperationException();
        }

        protected ActiveCriteriaSettings(BlurSerializer s)
        {
            var schema = s.GetSavedSchema<ActiveCriteriaSettings>(this);

            // Saved layout: the entry count, then each key object followed by its bool, then the
            // changed set if the schema is above 0.
            int count = s.ReadInt();
            for (int i = 0; i < count; ++i)
            {
                UniqueCriteriaIdentifier k = (UniqueCriteriaIdentifier)s.ReadObject();
                bool v = s.ReadBool();
                Add(k, v);
            }

            // Schema 0 data has no changed set, so it stays null until ChangedFromDefaults creates
            // an empty one.
            if (schema > 0)
            {
                _changedFromDefaults = s.ReadObjectHashSet<UniqueCriteriaIdentifier>();
            }
        }

        public ActiveCriteriaSettings(Dictionary<Criteria, bool> defaultActive)
        {
            _defaultActive = defaultActive;
        }

        public bool IsActiveOrAdd(UniqueCriteriaIdentifier identifier)
        {
            // The lookup and the insert run under one lock, so two callers that lock this instance
            // cannot both add the same identifier.
            lock (this)
            {
                if (!base.TryGetValue(identifier, out var isActive))
                {
                    // A tag missing from the defaults table yields false, and false is stored for
                    // that identifier.
                    var defaultState = GetDefaultState(identifier.Tag);
                    Add(identifier, defaultState);
                    return defaultState;
                }
                else
                {
                    return isActive;
                }
            }
        }

        /// <summary>
        /// This always reports success. A missing key is added with its default state instead of
        /// being reported as absent, so reading through TryGetValue grows the dictionary.
        /// </summary>
        public override bool TryGetValue(UniqueCriteriaIdentifier identifier, out bool value)
        {
            lock (this)
            {
                value = IsActiveOrAdd(identifier);
                return true;
            }
        }

        public override bool this[UniqueCriteriaIdentifier key]
        {
            get
            {
                return base[key];
            }
            set
            {
                lock (this)
                {
                    // The key is marked only when its tag has a default and the new value differs
                    // from it. Example: with a default of true, setting false marks the key, and
                    // setting true later leaves it marked. Tags with no default are never marked.
                    if (_defaultActive.TryGetValue(key.Tag, out var defaultState) && defaultState != value)
                    {
                        ChangedFromDefaults.Add(key);
                    }
                    base[key] = value;
                }
            }
        }

        public void SetOrAddDefaultActiveType(Criteria tag, bool state)
        {
            lock (this)
            {
                // The deserializing constructor leaves this table unset, so one is created here.
                if (_defaultActive == null)
                {
                    _defaultActive = new Dictionary<Criteria, bool>();
                }

                if (_defaultActive.TryGetValue(tag, out var currentState))
                {
                    _defaultActive[tag] = state;
                }
                else
                {
                    _defaultActive.Add(tag, state);
                }

                // Nothing is propagated if any identifier with this tag that is used once within
                // its criteria set was changed by hand, so user choices survive. Because the
                // default is updated first, the assignment below equals the new default and does
                // not mark the key as changed.
                if (!ChangedFromDefaults.Any(item => item.TagUsedOnceWithinCriteriaSet && item.Tag == tag))
                {
                    foreach (var item in this.Where(item => item.Key.TagUsedOnceWithinCriteriaSet && item.Key.Tag == tag))
                    {
                        if (item.Value != state)
                        {
                            this[item.Key] = state;
                        }
                    }
                }
            }
        }

        public void SetOrAddDefaultActiveTypes(Dictionary<Criteria, bool> defaultTypes)
        {
            // Monitor locks are reentrant, so the nested lock in SetOrAddDefaultActiveType does
            // not block. Other locked callers see all defaults updated together.
            lock (this)
            {
                foreach (var item in defaultTypes)
                {
                    SetOrAddDefaultActiveType(item.Key, item.Value);
                }
            }
        }


        private bool GetDefaultState(Criteria tag)
        {
            if (_defaultActive.TryGetValue(tag, out var state))
            {
                return state;
            }
            else
            {
                return false;
            }
        }

        public ActiveCriteria ToActiveCriteria()
        {
            // Each entry becomes a CriteriaId built from null, the tag, and the guid item's guids.
            // The guids part is null when there is no guid item.
            var wasDictionary = this
                .ToDictionary(
                    c => new CriteriaId(null, c.Key.Tag, c.Key.GuidItem?.GetGuids()),
                    c => c.Value)
                .ToGarsaliaThreadSafeDictionary();

            var wasCollection = new HashSet<CriteriaId>(ChangedFromDefaults
                .Select(c => new CriteriaId(null, c.Tag, c.GuidItem?.GetGuids())));

            return new ActiveCriteria(_defaultActive, wasDictionary, wasCollection);
        }
    }
}
