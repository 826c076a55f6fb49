/*
 * Stores instrument action presets and the last applied action per model ID, and persists both
 * maps. Serialize writes each map as a count followed by key and list pairs, and the
 * BlurSerializer constructor reads them back in that order, converting legacy parameter types for
 * schema 0 data. When presets are fetched, built-in defaults are generated for one scanner action,
 * and saved presets are rebased onto a fresh copy of the caller's action with parameter values
 * matched by name. Preset add and remove lock the preset map and save only on request, while
 * recording a last applied action always saves.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Instruments;
using UI.Settings.Base;
using CommonServiceLocator;
using UI.Localization;

#endregion

namespace UI.Settings
{
    [Blur("InstrumentConfigurationProfileSettings", 1)]
    public class InstrumentConfigurationProfileSettings : OverwriteSettingsProfile<InstrumentConfigurationProfileSettings>,IManuallySave, IBlurSerializable
    {
        public void Serialize(BlurSerializer s)
        {
            // The count goes first so the reader knows how many key/list pairs follow; the second
            // map uses the same layout.
            s.Write(_presets.Count);
            foreach (var key in _presets.Keys)
            {
                s.Write(key);
                s.WriteObjects(_presets[key]);
            }

            s.Write(_lastAppliedPresets.Count);
            foreach (var key in _lastAppliedPresets.Keys)
            {
                s.Write(key);
                s.WriteObjects(_lastAppliedPresets[key]);
            }
        }

        protected InstrumentConfigurationProfileSettings(BlurSerializer s)
        {
            // Schema 0 data holds parameters in older types, which are converted once both maps
            // have been read.
            var switchToNewUnitsTypes = s.GetSavedSchema(this) < 1;

            _presets = new GarsaliaThreadSafeDictionary<string, List<InstrumentActionPreset>>();
            int numModelIDsInPresets = s.Read<int>();
            for (int i = 0; i < numModelIDsInPresets; i++)
            {
                string modelId = s.ReadString();
                List<InstrumentActionPreset> actionPresets = s.ReadObjectList<InstrumentActionPreset>();
                _presets.Add(modelId, actionPresets);
            }

            numModelIDsInPresets = s.Read<int>();
            _lastAppliedPresets = new Dictionary<string, List<InstrumentAction>>();
            for (int i = 0; i < numModelIDsInPresets; i++)
            {
                string modelId = s.ReadString();
                List<InstrumentAction> actions = s.ReadObjectList<InstrumentAction>();
                _lastAppliedPresets.Add(modelId, actions);
            }

            if (switchToNewUnitsTypes)
            {
                ConvertLegacyTypes();
            }
        }

        private void ConvertLegacyTypes()
        {
            // Units assumed for legacy parameters that carry none: millimeters, degrees, psi,
            // Celsius and seconds.
            var forLegacyUnsetParameters = new UnitsProfile(
                UnitOfLength.UnitType.Millimeters, UnitOfAngle.UnitType.Degrees, UnitOfPressure.UnitType.Psi,
                UnitOfTemperature.UnitType.Celsius, UnitOfTime.UnitType.Second);

            foreach (var key in _presets.Keys)
            {
                foreach (var instrumentActionPreset in _presets[key])
                {
                    ConvertLegacyParameters(instrumentActionPreset.InstrumentAction, forLegacyUnsetParameters);
                }
            }

            foreach (var key in _lastAppliedPresets.Values)
            {
                foreach (var instrumentAction in key)
                {
                    ConvertLegacyParameters(instrumentAction, forLegacyUnsetParameters);
                }
            }
        }

        /// <summary>
        /// Replaces in place, by index, every parameter that implements ISupportLegacyActionParam
        /// and leaves all other parameters as they are. Because the action's parameters list is
        /// changed directly, the stored actions are updated without being reassigned.
        /// </summary>
        private static void ConvertLegacyParameters(InstrumentAction action, UnitsProfile forNonSpecifiedUnits)
        {
            var parameters = action.parameters;
            for (int i = 0; i < parameters.Count; i++)
            {
                var iParameter = parameters[i];
                if (iParameter is ISupportLegacyActionParam castedParameter)
                {
                    var newParam = castedParameter.ConvertToNewType(forNonSpecifiedUnits);
                    parameters[i] = newParam;
                }
            }
        }

        public InstrumentConfigurationProfileSettings()
        {
            _presets = new GarsaliaThreadSafeDictionary<string, List<InstrumentActionPreset>>();
            _lastAppliedPresets = new Dictionary<string, List<InstrumentAction>>();
        }

        private GarsaliaThreadSafeDictionary<string, List<InstrumentActionPreset>> _presets;

        public GarsaliaThreadSafeDictionary<string, List<InstrumentActionPreset>> InstrumentActionPresets
        {
            get { return _presets; }
            set
            {
                _presets = value;
            }
        }

        /// <summary>
        /// Builds the built-in presets for the action passed in. For any action name other than the
        /// one checked below, the list is empty.
        /// </summary>
        private static IEnumerable<InstrumentActionPreset> GetDefaultPresets(InstrumentAction action)
        {
            var defaultPresetActions = new List<InstrumentActionPreset>();

            if (action.name == "Alrinor TScan Scanner Parameters")
            {
                var exposureIndex = action.parameters.FindIndex(p => p.name == "Exposure Time");
                var reflectionIndex = action.parameters.FindIndex(p => p.name == "Reflection Filter");

                // Works on a MakeCopy of the action so the caller's action keeps its values. The
                // exposure parameter is converted to the new type first when it is a legacy one,
                // since its value is then set through IActionParamDoubleWithRange.
                InstrumentAction GetDefaultAction(InstrumentAction instrumentAction, double shutterVal, string reflectionVal)
                {
                    var thisCopy = instrumentAction.MakeCopy();
                    var parameters = thisCopy.parameters;
                    var timeParam = parameters[exposureIndex];
                    var time = timeParam as IActionParamDoubleWithRange;
                    if (timeParam is ISupportLegacyActionParam legacyParam)
                    {
                        var unitsProfile = new UnitsProfile(UnitOfLength.UnitType.Millimeters, UnitOfAngle.UnitType.Degrees, UnitOfPressure.UnitType.Psi, UnitOfTemperature.UnitType.Celsius, UnitOfTime.UnitType.Second);
                        var newParam = legacyParam.ConvertToNewType(unitsProfile);
                        parameters[exposureIndex] = newParam;
                        time = (IActionParamDoubleWithRange)newParam;
                    }
                    time.value = shutterVal;

                    var reflectionParam = parameters[reflectionIndex] as ActionParamStringList;
                    // A requested reflection mode that is missing from the parameter's modes
                    // throws, rather than leaving another mode selected.
                    if (!reflectionParam.Modes.Any(m => m.value == reflectionVal))
                    {
                        throw new InvalidOperationException("Relection filter does not have mode specified!");
                    }

                    reflectionParam.SelectParam(reflectionVal);

                    return thisCopy;
                }

                // The local function above runs only after this check, so both indexes are known
                // to be valid when it indexes parameters.
                if (exposureIndex == -1 || reflectionIndex == -1)
                {
                    throw new InvalidOperationException("Could not find a matching parameter!");
                }

                // Four defaults, each marked IsDefault: exposure 1 with Low, 0.5 with Medium, 5
                // with Low and 10 with Medium.
                defaultPresetActions.Add(new InstrumentActionPreset(GetDefaultAction(action, 1, "Low"), Strings.Standard, true));
                defaultPresetActions.Add(new InstrumentActionPreset(GetDefaultAction(action, 0.5, "Medium"), PropertyStrings.Shiny_Bright, true));
                defaultPresetActions.Add(new InstrumentActionPreset(GetDefaultAction(action, 5, "Low"), Strings.Dark, true));
                defaultPresetActions.Add(new InstrumentActionPreset(GetDefaultAction(action, 10, "Medium"), PropertyStrings.Shiny_Dark, true));
            }

            return defaultPresetActions;
        }


        /// <summary>
        /// Returns the defaults first, then the saved presets for modelID whose action has the same
        /// actionType and name as action.
        /// </summary>
        public List<InstrumentActionPreset> GetPresetsForModelID(string modelID, InstrumentAction action)
        {
            List<InstrumentActionPreset> modelIDPresets = new List<InstrumentActionPreset>();
            List<InstrumentActionPreset> allPresets = GetDefaultPresets(action).ToList();

            // Locks the current dictionary instance, as the add and remove methods do, because
            // matching presets are changed below.
            lock (InstrumentActionPresets)
            {
                if (InstrumentActionPresets.TryGetValue(modelID, out modelIDPresets))
                {
                    // ToList takes a snapshot of the matches before they are changed.
                    foreach (var preset in modelIDPresets.Where(p => p.InstrumentAction.actionType == action.actionType && p.InstrumentAction.name == action.name).ToList())
                    {
                        // Each saved preset is rebased onto a fresh copy of the caller's action.
                        // Values are copied by parameter name, saved parameters with no
                        // counterpart are dropped, and parameters the saved preset lacks keep the
                        // caller's values. For example, a saved preset holding only Exposure Time
                        // 5 yields a copy with that exposure and the caller's values everywhere
                        // else.
                        var newAction = action.MakeCopy();

                        var parameters = preset.InstrumentAction.parameters;
                        foreach (var parameter in parameters)
                        {
                            var actionParameter = newAction.parameters.FirstOrDefault(p => p.name == parameter.name);
                            actionParameter?.SetEqualTo(parameter);
                        }

                        // This changes the stored preset itself, so the rebased action is what a
                        // later Save writes.
                        preset.InstrumentAction = newAction;
                        // Contains uses Equals, which also compares IsDefault, so a saved preset
                        // does not match a built-in one whose IsDefault differs.
                        if (!allPresets.Contains(preset))
                        {
                            allPresets.Add(preset);
                        }
                    }
                }
            }
            return allPresets;
        }

        /// <summary>
        /// Adds preset under modelID, replacing an existing preset with the same name at its
        /// position. The first preset for a model starts a new list. Without save, the change stays
        /// in memory until a later Save.
        /// </summary>
        public void AddActionPresetsForModelID(string modelID, InstrumentActionPreset preset, bool save = false)
        {
            lock (InstrumentActionPresets)
            {
                if (InstrumentActionPresets.TryGetValue(modelID, out var modelIDPresets))
                {
                    var duplicateName = modelIDPresets.FirstOrDefault(p => p.Name == preset.Name);
                    if (duplicateName == null)
                    {
                        modelIDPresets.Add(preset);
                    }
                    else
                    {
                        var index = modelIDPresets.IndexOf(duplicateName);
                        modelIDPresets[index] = preset;
                    }
                }
                else
                {
                    InstrumentActionPresets.Add(modelID, preset.YieldList());
                }
            }

            if (save)
            {
                Save();
                RaisePropertyChanged(nameof(InstrumentActionPresets));
            }
        }

        /// <summary>
        /// Removal goes through Equals, so the name, action and IsDefault must all match a stored
        /// preset. An unknown model ID or preset changes nothing, and Save and notification happen
        /// only when save is true.
        /// </summary>
        public void RemoveActionPresetsForModelID(string modelID, InstrumentActionPreset preset, bool save = false)
        {
            lock (InstrumentActionPresets)
            {
                if (InstrumentActionPresets.TryGetValue(modelID, out var modelIDPresets))
                {
                    modelIDPresets.Remove(preset);
                }
            }

            if (save)
            {
                Save();
                RaisePropertyChanged(nameof(InstrumentActionPresets));
            }
        }

        private Dictionary<string, List<InstrumentAction>> _lastAppliedPresets;

        public Dictionary<string, List<InstrumentAction>> LastAppliedPresets
        {
            get { return _lastAppliedPresets; }
            set
            {
                _lastAppliedPresets = value;
            }
        }

        /// <summary>
        /// Returns at most one action: a copy of action carrying the saved values of the entry with
        /// the same actionType and name, matched by parameter name as in GetPresetsForModelID. An
        /// unknown modelID or no match gives an empty list.
        /// </summary>
        public List<InstrumentAction> GetLastAppliedPresetsForModelID(string modelID, InstrumentAction action)
        {
            if (LastAppliedPresets.TryGetValue(modelID, out var modelIDPresets))
            {
                var thisActionPresets = modelIDPresets.Where(p => p.actionType == action.actionType && p.name == action.name).ToList();
                // More than one match would break the rule that AddLastAppliedPresetsForModelID
                // keeps, one entry per actionType.
                if (thisActionPresets.Count > 1)
                {
                    throw new ArgumentOutOfRangeException("Should only ever save one last applied InstrumentAction for the desired actionType!");
                }

                var returnActions = new List<InstrumentAction>();
                foreach (var preset in thisActionPresets)
                {
                    var newAction = action.MakeCopy();
                    returnActions.Add(newAction);
                    foreach (var parameter in preset.parameters)
                    {
                        var actionParameter = newAction.parameters.FirstOrDefault(p => p.name == parameter.name);
                        actionParameter?.SetEqualTo(parameter);
                    }
                }
                return returnActions;
            }
            return new List<InstrumentAction>();
        }

        /// <summary>
        /// Keeps one entry per actionType for the model, either replacing the first entry of that
        /// type in place or appending, and matches on actionType only, not name. The preset object
        /// is stored as given and the settings are always saved. PropertyChanged is raised only
        /// when a new model ID is added.
        /// </summary>
        public void AddLastAppliedPresetsForModelID(string modelID, InstrumentAction preset)
        {
            if (LastAppliedPresets.TryGetValue(modelID, out var modelIDPresets))
            {
                var prst = modelIDPresets.FirstOrDefault(p => p.actionType == preset.actionType);

                if (prst == null)
                {
                    modelIDPresets.Add(preset);
                }
                else
                {
                    var index = modelIDPresets.IndexOf(prst);
                    modelIDPresets[index] = preset;
                }
            }
            else
            {
                LastAppliedPresets.Add(modelID, preset.YieldList());
                RaisePropertyChanged(nameof(LastAppliedPresets));
            }
            Save();
        }

    }
}
