/*
 * Adds a set-viewpoint play toy to the active play list, then points it at the viewpoint named by
 * Viewpoint. OnGetCommandFromThis builds the add command. Once it has run, HarvestResults calls
 * CommonInit, fetches the toy's PlaySetViewpointViewModel and resolves the text in one of two
 * ways. A key in IN_SetPresetView._presetViews selects a preset view; any other text must match a
 * saved view's name. The matching option is applied through the view model's set-viewpoint
 * command, run synchronously. Helper and ConvertViewPointToUserString show preset views under
 * those same dictionary keys, so autocomplete offers strings that HarvestResults accepts.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Actions.Graphics;
using BrasaVel.Data;
using System;
using System.ComponentModel;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;
using UI.Localization;
using static UI.BusinessLogic.ViewModels.Toys.PlayToys.PlaySetViewpointViewModel;

namespace BrasaVel.Actions.PlayActions
{
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Add Set Viewpoint action.")]
    public class IN_AddSetViewpointAction : IN_AddActionBase<AddPlayToyCommand<GARSALIA.Data.Metrology.Play_Toys.PlaySetViewpoint>, GARSALIA.Data.Metrology.Play_Toys.PlaySetViewpoint>
    {
        public IN_AddSetViewpointAction()
        {
        }

        /// <summary>
        /// Stores viewPoint as given. An empty or whitespace value is replaced with the Isometric
        /// key in HarvestResults, so the default never has to be known when the action is built.
        /// </summary>
        public IN_AddSetViewpointAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false, double timeoutDuration = 1, string viewPoint = "")
            : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            Viewpoint = viewPoint;
        }

        /// <summary>
        /// The text is checked in HarvestResults, which throws for a name that is neither a preset
        /// key nor a saved view's name.
        /// </summary>
        [Input("Viewpoint to set", 6, false, "", null, -1, false, "", false, ExcludeFromValidation = true)]
        public string Viewpoint { get; set; }

        public override string Description => $"{Strings.Add} {PropertyStrings.Set_Viewpoint} {Strings.Action}";

        /// <summary>
        /// Answers autocomplete requests for Viewpoint only; every other property name gets null.
        /// </summary>
        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            if (propertyName == nameof(Viewpoint))
            {
                var autoCompleteItemPts = new AutoCompleteItem(typeof(string));

                // BuildListOfAvailableViewpoints comes in through the static import of
                // PlaySetViewpointViewModel and reads the options the facade currently offers.
                var allViews = BuildListOfAvailableViewpoints(facade);

                //Add all the preset views to the auto complete.
                autoCompleteItemPts.AddRange(allViews.Select(v => new ValueDetail()
                {
                    Value = ConvertViewPointToUserString(Enum.GetName(typeof(GARSALIA.Graphics.PresetView), v.PresetView)),
                    Description = ConvertViewPointToUserString(Enum.GetName(typeof(GARSALIA.Graphics.PresetView), v.PresetView))
                }));


                return new AutoCompleteItems { autoCompleteItemPts };
            }
            return null;            
        }

        /// <summary>
        /// When the action is filled from an existing command, Viewpoint is overwritten with the
        /// Isometric key instead of being read back from the toy.
        /// </summary>
        protected override void OnSetThisFromCommand(AddPlayToyCommand<GARSALIA.Data.Metrology.Play_Toys.PlaySetViewpoint> cmd)
        {
            base.OnSetThisFromCommand(cmd);

            Viewpoint = GetDefaultViewPoint(cmd.Facade);
        }

        protected override AddPlayToyCommand<GARSALIA.Data.Metrology.Play_Toys.PlaySetViewpoint> OnGetCommandFromThis()
        {
            return new AddPlayToyCommand<GARSALIA.Data.Metrology.Play_Toys.PlaySetViewpoint>(CurrentFacade, PropertyStrings.Set_Viewpoint, CurrentFacade.PlayToysManager.ActivePlayList, PropertyStrings.Set_Viewpoint);
        }

        /// <summary>
        /// Harvest command from the result of executing the command.
        /// If the command was a sub-command of the play action creation, FillCommandFromThis would have already been called to set properties on the command. But the FillCommandFromThis might have failed to set the results.
        /// </summary>
        protected override void HarvestResults()
        {
            // A failed CommonInit aborts the action with a Failure-level script error before the
            // view model is touched.
            if (!CommonInit(_command.Facade, _command.NewToy))
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            // The "as" cast yields null for a view model of any other type, and the method then
            // ends without setting a viewpoint.
            var vm = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlaySetViewpointViewModel;
            if (vm != null)
            {
                //If no Viewpoint has been entered, default to Isometric.
                if (string.IsNullOrWhiteSpace(Viewpoint))
                {
                    // The stored value becomes the preset key and not the enum name, so the lookup
                    // below takes the preset branch.
                    Viewpoint = GetDefaultViewPoint(_command.Facade);
                }

                //It has to be a preset view or a stored view. We need to look them up, make an instance, and set it up.
                if (IN_SetPresetView._presetViews.TryGetValue(Viewpoint, out GARSALIA.Graphics.PresetView newViewPt))
                {
                    var viewPt = vm.ViewpointOptions;
                    // Picks the first available option whose PresetView equals the enum value
                    // looked up from the key.
                    var viewPtToSet = viewPt.AvailableOptionsList.FirstOrDefault(o => o.PresetView.Equals(newViewPt));
                    var cmd = vm.GetSetViewpointCommand(viewPtToSet);

                    RunSync(cmd);
                }
                else
                {
                    var viewPt = vm.ViewpointOptions;
                    // Saved views match by their Name through string.Equals, which is
                    // case-sensitive, so "Front" does not select a saved view called "front".
                    var viewPtToSet = viewPt.AvailableOptionsList.FirstOrDefault(o => o.SavedView != null && o.SavedView.Name.Equals(Viewpoint));

                    if (viewPtToSet == null)
                    {
                        // Reached when the text is neither a preset key nor the name of any saved
                        // view, for example a misspelled name.
                        throw new ScriptCommandException($"Viewpoint \"{Viewpoint}\" is invalid.",
                            ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                    }

                    var cmd = vm.GetSetViewpointCommand(viewPtToSet);

                    RunSync(cmd);
                }
            }
        }

        private string GetDefaultViewPoint(IFacade facade)
        {
            // Searches only the options the facade currently makes available, not the whole enum.
            var selectedViewPt = BuildListOfAvailableViewpoints(facade).FirstOrDefault(v => v.PresetView == GARSALIA.Graphics.PresetView.Isometric);
            // Reverse lookup: returns the first key in _presetViews whose value is the Isometric
            // preset.
            return IN_SetPresetView._presetViews.Where((pts) => pts.Value == selectedViewPt.PresetView).Select((v) => v.Key).First();
        }

        /// <summary>
        /// Turns an enum member name into its user-facing key. For example, "Isometric" parses to
        /// PresetView.Isometric, and the first key mapped to that value is returned.
        /// </summary>
        private static string ConvertViewPointToUserString(string viewPoint)
        {
            if (Enum.TryParse(viewPoint, out GARSALIA.Graphics.PresetView viewType) && IN_SetPresetView._presetViews.Values.Contains(viewType))
            {
                var viewPoints = IN_SetPresetView._presetViews.FirstOrDefault((v) => v.Value == viewType);

                return viewPoints.Key ?? string.Empty;
            }
            // Covers a name that fails to parse (null included) and a preset that has no key in
            // the dictionary.
            return string.Empty;
        }
    }
}
