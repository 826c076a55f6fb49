/*
 * Keeps a process-wide registry of object predicates keyed by disposable tokens, and defines two
 * settings profiles that BlurSerializer persists. A caller adds a predicate with AddFilter and
 * gets back a token; disposing that token, or calling either remove method, drops the predicate,
 * and Filters hands out a snapshot of what remains. ToolingSettings writes a dictionary count, or
 * -1 when the dictionary is null, then each key with its list, then the profile list, and its
 * protected constructor reads them back in that order. WindowsSettings holds window settings by
 * name and creates each entry on first request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GARSALIA.Core;
using UI.Settings.Base;
using UI.Settings.SettingsModels;

#nullable disable


namespace UI.Settings
{
    public class SelectionFilterManager
    {
        private class Token : IDisposable
        {
            public void Dispose()
            {
                // Dispose removes this token's entry from the shared Storage, so a second Dispose
                // finds nothing and does nothing.
                if (Storage.ContainsKey(this))
                {
                    Storage.Remove(this);
                }
            }
        }

        /// <summary>
        /// Static, so every caller in the process shares one map; Filters copies its values into a
        /// new list on each read, and later changes don't reach a copy already taken.
        /// </summary>
        private static readonly Dictionary<IDisposable, Predicate<object>> Storage =
            new Dictionary<IDisposable, Predicate<object>>();
        /// <summary>
        /// 提供只读列表，调用.Dispose(),删除对应的filter
        /// </summary>
        public static ReadOnlyCollection<Predicate<object>> Filters =>
            new ReadOnlyCollection<Predicate<object>>(Storage.Values.ToList());
        public static IDisposable AddFilter(Predicate<object> filter)
        {
            // ContainsValue and the == below compare delegates by target and method, so adding an
            // equal predicate twice returns the first token, and disposing it removes the
            // predicate for both callers.
            if (!Storage.ContainsValue(filter))
            {
                var token = new Token();
                Storage.Add(token, filter);
            }

            return Storage.Where(p => p.Value == filter).Select(p => p.Key).First();
        }
        public static bool RemoveFilterByKey(IDisposable key)
        {
            if (Storage.ContainsKey(key))
            {
                // Removal happens inside the token's Dispose; a key that isn't in Storage is not
                // disposed, and the method returns false.
                key.Dispose();
                return true;
            }
            else
                return false;
        }
        public static bool RemoveFilterByValue(Predicate<object> filter)
        {
            // FirstOrDefault yields null when no entry holds this predicate, which leads to the
            // false branch.
            var key = Storage.Where(p => p.Value == filter).Select(p => p.Key).FirstOrDefault();
            if (key != null)
            {
                key.Dispose();
                return true;
            }
            else
                return false;
        }
    }

    #region ---工具参数设定---
    [Setting(SettingType.Instrument)]
    [Blur("ToolingSettings")]
    public class ToolingSettings : OverwriteSettingsProfile<ToolingSettings>, IManuallySave, IBlurSerializable
    {
        public void Serialize(BlurSerializer s)
        {
            // -1 marks a null dictionary, so the reading constructor can tell null apart from
            // empty, where it writes 0.
            if (_probeToolingDefaults == null)
                s.Write(-1);
            else
            {
                s.Write(_probeToolingDefaults.Count);
                foreach (var i in _probeToolingDefaults)
                {
                    s.Write(i.Key);
                    s.WriteObjects(i.Value);
                }
            }
            s.WriteObjects(_toolingProfiles);
        }

        protected ToolingSettings(BlurSerializer s)
        {
            var count = s.ReadInt();
            // A count of -1 leaves _probeToolingDefaults null; 0 gives an empty dictionary.
            if (count >= 0)
            {
                _probeToolingDefaults = new Dictionary<string, List<ToolingDefinition>>();
                for (var i = 0; i < count; i++)
                {
                    var key = s.ReadString();
                    var value = s.ReadObjectList<ToolingDefinition>();
                    _probeToolingDefaults.Add(key, value);
                }
            }
            // Profiles come last because Serialize writes them after the dictionary.
            _toolingProfiles = s.ReadObjectList<ToolingDefinition>();
        }
        public ToolingSettings()
        {
            ProbeToolingDefaults = new Dictionary<string, List<ToolingDefinition>>();
            ToolingProfiles = new List<ToolingDefinition>();
        }

        private Dictionary<string, List<ToolingDefinition>> _probeToolingDefaults;

        /// <summary>
        /// 探针刀具的工具库包含空白的
        /// </summary>
        public Dictionary<string, List<ToolingDefinition>> ProbeToolingDefaults
        {
            get { return _probeToolingDefaults; }
            private set { _probeToolingDefaults = value; }
        }

        private List<ToolingDefinition> _toolingProfiles;

        /// <summary>
        /// 工具库列表
        /// </summary>
        public List<ToolingDefinition> ToolingProfiles
        {
            get { return _toolingProfiles; }
            set
            {
                _toolingProfiles = value;
            }
        }
        
    }

    #endregion

    [Blur("WindowsSettings")]
    public class WindowsSettings : OverwriteSettingsProfile<WindowsSettings>, IManuallySave, IBlurSerializable
    {
        private Dictionary<string, WindowSettings> _settings;

        public WindowsSettings()
        {
            Settings = new Dictionary<string, WindowSettings>();
        }

        protected WindowsSettings(BlurSerializer s)
        {
            // Assigns the field directly, so no PropertyChanged is raised while deserializing.
            _settings = s.ReadDictionaryStringOb<WindowSettings>();
        }

        public void Serialize(BlurSerializer s)
        {
            s.WriteDictionaryStringOb(_settings);
        }

        private Dictionary<string, WindowSettings> Settings
        {
            get { return _settings; }
            set
            {
                // Assigning the same instance again raises no notification.
                if (value == _settings)
                    return;
                _settings = value;
                RaisePropertyChanged("Settings");
            }
        }

        public WindowSettings GetOrCreateSettings(string name, out bool isNew)
        {
            isNew = false;
            // A null or whitespace name returns null with isNew left false.
            if (string.IsNullOrWhiteSpace(name))
                return null;
            WindowSettings ret;
            if (!Settings.TryGetValue(name, out ret))
            {
                ret = new WindowSettings();
                // The entry is added to the existing dictionary, so the Settings setter and its
                // PropertyChanged are not triggered.
                Settings.Add(name, ret);
                isNew = true;
            }
            return ret;
        }
    }
}
