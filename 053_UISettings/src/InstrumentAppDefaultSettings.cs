/*
 * Keeps the instrument choices that persist across sessions: the last-selected and default
 * plugin/instrument pairs, the auto-connect and connect-on-file-open flags, the quick-mesh flag
 * and a recent-instruments list. Serialize writes the fields in a fixed order, and the
 * BlurSerializer constructor reads them back in that order. Schema checks in the constructor turn
 * older saved data into the current shape. Most property setters skip unchanged values, raise
 * PropertyChanged and then call Save; LastSelectedPluginAndInst and RecentInstruments only raise
 * the notification.
 */
#region

using System;
using CommonServiceLocator;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments.PluginSupport;
using UI.Injection.Services;
using UI.Settings.Base;

#endregion

namespace UI.Settings
{
    [Setting(SettingType.Instrument)]
    [Blur("InstrumentAppDefaultSettings", 2)]
    public class InstrumentAppDefaultSettings : OverwriteSettingsProfile<InstrumentAppDefaultSettings>,IManuallySave, IBlurSerializable
    {
        public void Serialize(BlurSerializer s)
        {
            s.Write(_lastSelectedPluginAndInst);
            s.Write(_defaultPluginAndInst);
            s.Write(_instrumentAutoConnect);
            s.Write(_instrumentConnectOnFileOpen);
            s.WriteObjects(_recentInstruments);
            s.Write(_createQuickMesh);
        }

        /// <summary>
        /// Public field outside Serialize, so it is not persisted and starts true again after every
        /// load.
        /// </summary>
        public bool ProcessIsolation = true;

        private PluginAndInst _lastSelectedPluginAndInst = PluginAndInst.Undefined;

        private PluginAndInst _defaultPluginAndInst = PluginAndInst.Undefined;

        private bool _instrumentAutoConnect;

        private bool _createQuickMesh;

        private bool _instrumentConnectOnFileOpen;

        private SafeObservableCollection<PluginAndInst> _recentInstruments;

        protected InstrumentAppDefaultSettings(BlurSerializer s)
        {
            // Schema number stored with the saved data. Below 2, instruments were stored as legacy
            // token-keyed strings; at 0, no quick-mesh flag follows.
            int schema = s.GetSavedSchema(typeof(InstrumentAppDefaultSettings));

            // Convert pre-plugin architecture settings (pluginInstrumentKey not guid)
            if (schema < 2)
            {
                // Read and discarded so the reader stays aligned with the legacy layout.
                s.ReadString(); // old: Unused now: use_mock_hardware

                string lastInstrTokenKeyed = s.ReadString(); //used to be: _lastSelectedInstrument
                string lastInstrPluginIdGuidStr = Instrument.GetPluginIdGuidStringFromLegacyTokenInstrumentKey(lastInstrTokenKeyed);
                // new Guid throws a FormatException if the extracted string is not in a Guid
                // format, which aborts the constructor.
                var lastPiid = new Guid(lastInstrPluginIdGuidStr);
                // An empty plugin ID becomes Undefined rather than a pair with an empty Guid.
                // Otherwise the legacy string itself is kept as the instrument key.
                _lastSelectedPluginAndInst =
                    lastPiid == Guid.Empty ?
                    PluginAndInst.Undefined :
                    new PluginAndInst(lastPiid, lastInstrTokenKeyed);

                string defualtInstrTokenKeyed = s.ReadString(); //was  _defaultInstrumentModelGuid
                string defualtInstrPluginIdGuidStr = Instrument.GetPluginIdGuidStringFromLegacyTokenInstrumentKey(defualtInstrTokenKeyed);
                var defPiid = new Guid(defualtInstrPluginIdGuidStr);
                _defaultPluginAndInst =
                    defPiid == Guid.Empty ?
                    PluginAndInst.Undefined :
                    new PluginAndInst(defPiid, defualtInstrTokenKeyed);
            } else
            {
                // Schema 2 and later store both pairs as objects, in the same order Serialize
                // writes them.
                _lastSelectedPluginAndInst = (PluginAndInst)s.ReadObject();
                _defaultPluginAndInst = (PluginAndInst)s.ReadObject();
            }

            // Both flags follow the instrument fields in every schema, so they are read between
            // the two schema branches.
            _instrumentAutoConnect = s.ReadBool();
            _instrumentConnectOnFileOpen = s.ReadBool();

            // Convert pre-plugin architecture settings (pluginInstrumentKey not guid)
            if (schema < 2)
            {
                // Legacy recent instruments are converted like the single entries above. Only
                // entries for which InstrumentPluginManager.IsAvailable returns true are kept, so
                // the list can come back shorter than it was saved.
                string[] recentInstruments = s.ReadStringArray();
                _recentInstruments = new SafeObservableCollection<PluginAndInst>();
                foreach (var recentInstr in recentInstruments)
                {
                    string pluginId = Instrument.GetPluginIdGuidStringFromLegacyTokenInstrumentKey(recentInstr);
                    var piid= new Guid(pluginId);
                    var plAndInst = piid == Guid.Empty ?
                        PluginAndInst.Undefined :
                        new PluginAndInst(piid, recentInstr);
                    if (InstrumentPluginManager.IsAvailable(plAndInst))
                    {
                        _recentInstruments.Add(plAndInst);
                    }
                }
            } else
            {
                _recentInstruments = new SafeObservableCollection<PluginAndInst>(s.ReadObjectList<PluginAndInst>()); 
            }

            // Schema 0 data ends before this flag, leaving _createQuickMesh false.
            if (schema> 0)
            {
                _createQuickMesh = s.ReadBool();
            }

        }

        public InstrumentAppDefaultSettings()
        { }

        public PluginAndInst LastSelectedPluginAndInst
        {
            get => _lastSelectedPluginAndInst;
            set
            {
                // Skips unchanged values. Unlike the other setters it does not call Save, so a new
                // selection persists only when something else saves.
                if (value.Equals(_lastSelectedPluginAndInst))
                {
                    return;
                }

                _lastSelectedPluginAndInst = value;
                RaisePropertyChanged(nameof(LastSelectedPluginAndInst));
            }
        }

        public PluginAndInst DefaultPluginAndInst
        {
            get => _defaultPluginAndInst;
            set
            {
                if (_defaultPluginAndInst.Equals(value))
                {
                    return;
                }

                _defaultPluginAndInst = value;
                RaisePropertyChanged(nameof(DefaultPluginAndInst));
                Save();
            }
        }

        public bool InstrumentAutoConnect
        {
            get => _instrumentAutoConnect;
            set
            {
                if (_instrumentAutoConnect == value)
                {
                    return;
                }

                _instrumentAutoConnect = value;
                RaisePropertyChanged(nameof(InstrumentAutoConnect));
                Save();
            }
        }

        public bool CreateQuickMesh
        {
            get => _createQuickMesh;
            set
            {
                if (_createQuickMesh == value)
                {
                    return;
                }

                _createQuickMesh = value;
                RaisePropertyChanged(nameof(CreateQuickMesh));
                Save();
            }
        }

        public bool InstrumentConnectOnFileOpen
        {
            get => _instrumentConnectOnFileOpen;
            set
            {
                if (_instrumentConnectOnFileOpen == value)
                {
                    return;
                }

                _instrumentConnectOnFileOpen = value;
                RaisePropertyChanged(nameof(InstrumentConnectOnFileOpen));
                Save();
            }
        }

        public SafeObservableCollection<PluginAndInst> RecentInstruments
        {
            // Created on first read when a load or the parameterless constructor left it null, so
            // callers always get a collection.
            get { return _recentInstruments ?? (_recentInstruments = new SafeObservableCollection<PluginAndInst>()); }

            // Replaces the whole collection and notifies without saving. There is no equality
            // check, so assigning the same instance still raises PropertyChanged.
            private set
            {
                _recentInstruments = value;

                RaisePropertyChanged(nameof(RecentInstruments));
            }
        }

    }
}
