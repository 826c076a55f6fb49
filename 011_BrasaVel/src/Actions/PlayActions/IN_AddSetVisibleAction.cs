/*
 * Adds a set-visibility play toy to the active play list, fills it with the features named in
 * InputFeatures, then shows or hides them according to SetVisible. HarvestResults runs after the
 * add command. It parses the feature paths and rejects the whole step if any feature's visibility
 * state is Disabled. It then copies the features into the new toy's data with a CopyCommand and
 * runs the view model's set-visibility command. OnSetThisFromCommand goes the other way and
 * rebuilds InputFeatures from the paths of the children already in the toy's input bucket. The
 * second class is hidden from the UI and maps the add-inputs command onto this action as its set
 * command.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Commands;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using UI.BusinessLogic.Scripting;
using GARSALIA.Data.Framework;

namespace BrasaVel.Actions.PlayActions
{
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Add Set Visibility action.")]
    public class IN_AddSetVisibilityAction : IN_AddActionBase<AddPlayToyCommand<GARSALIA.Data.Metrology.Play_Toys.PlaySetVisibility>, GARSALIA.Data.Metrology.Play_Toys.PlaySetVisibility>
    {

        public IN_AddSetVisibilityAction()
        {
        }

        /// <summary>
        /// A null inputFeatures is kept as null, meaning no features are named.
        /// </summary>
        public IN_AddSetVisibilityAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false, double timeoutDuration = 1, bool setVisible = false, List<string> inputFeatures = null)
            : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            SetVisible = setVisible;
            InputFeatures = inputFeatures;

        }

        /// <summary>
        /// MappedArgument binds the value to SetVisibleDisplay.BuildingValue on
        /// PlaySetVisibilityViewModel, defaulting to "False".
        /// </summary>
        [ViewModelInput("Make input features visible?", typeof(PlaySetVisibilityViewModel), MappedArgument = nameof(PlaySetVisibilityViewModel.SetVisibleDisplay) + "." + nameof(PlaySetVisibilityViewModel.SetVisibleDisplay.BuildingValue), Default = "False", Index = 6)]
        public bool SetVisible { get; set; }

        /// <summary>
        /// Each entry is a toy path, the same form OnSetThisFromCommand writes back with GetPath.
        /// </summary>
        [CanBeNull, ViewModelSingleBucketInput("List of features to set visibility.", typeof(PlaySetVisibilityViewModel), Default = "None", Index = 7, ExcludeFromValidation = true)]
        public List<string> InputFeatures { get; set; }

        public override string Description => $"{Strings.Add} {Strings.Set_Visibility} {Strings.Action}";

        protected override AddPlayToyCommand<GARSALIA.Data.Metrology.Play_Toys.PlaySetVisibility> OnGetCommandFromThis()
        {
            return new AddPlayToyCommand<GARSALIA.Data.Metrology.Play_Toys.PlaySetVisibility>(CurrentFacade, Strings.Set_Visibility, CurrentFacade.PlayToysManager.ActivePlayList, Strings.Set_Visibility);
        }

        protected override void OnSetThisFromCommand(AddPlayToyCommand<GARSALIA.Data.Metrology.Play_Toys.PlaySetVisibility> cmd)
        {
            base.OnSetThisFromCommand(cmd);

            // Reads the view model for _command's new toy, so this depends on _command already
            // referring to the command being loaded.
            var vm = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlaySetVisibilityViewModel;
            if (vm != null)
            {
                // Only the first source entry of the input bucket is examined, and its children
                // are the features.
                var toy = vm.InputFeatures.SourceData().First();

                // InputFeatures is replaced only when that entry has children; otherwise whatever
                // value it already held stays.
                if (toy.Children.HasElements())
                {
                    InputFeatures = new List<string>();
                    // One path per child, in the children's order.
                    toy.Children.ForEach(f => InputFeatures.Add(f.GetToy().GetPath()));
                    base.OnSetThisFromCommand(cmd);

                }
            }
        }

        /// <summary>
        /// Harvest command from the result of executing the command.
        /// If the command was a sub-command of the play action creation, FillCommandFromThis would have already been called to set properties on the command. But the FillCommandFromThis might have failed to set the results.
        /// </summary>
        protected override void HarvestResults()
        {
            if (!CommonInit(_command.Facade, _command.NewToy))
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            var vm = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlaySetVisibilityViewModel;
            if (vm != null)
            {
                // InputValidator turns the path strings into feature objects; a null result skips
                // both the check and the copy.
                InputValidator.Parse(() => InputFeatures, out var selectedFeatures);

                //If there are features to set, get just those features. And check the disabled state.
                if (selectedFeatures != null)
                {
                    // Every feature is checked before anything is copied, so one disabled feature
                    // stops the step and leaves the toy empty.
                    foreach (var selectedFeature in selectedFeatures)
                    {
                        if (_command.Facade.ViewModelManager.ViewModelForToy(selectedFeature.GetToy()).VisibilityState == UI.Interfaces.Data.VisibilityState.Disabled)
                        {
                            throw new ScriptCommandException($"Feature \"{selectedFeature.GetToy().GetPath()}\" visibility cannot be set.",
                                ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                        }
                    }


                    // Puts the selected features into the new toy's data, which is what the
                    // set-visibility command below acts on.
                    var copyCommand = new CopyCommand(_command.Facade,
                        selectedFeatures,
                        _command.NewToy.GetData(),
                        false,
                        -1);

                    RunSync(copyCommand);
                }

                // Runs whether or not features were copied, applying SetVisible to whatever the
                // toy holds.
                var cmd = vm.GetSetVisibilityCommand(SetVisible);
                RunSync(cmd);
            }
        }
    }

    /// <summary>
    /// Scripting entry for AddInputsToNewPlaySetVisibilityToyCommand; HideFromUI keeps it out of
    /// the visible action list.
    /// </summary>
    [ExposeToScripting(Description = "Add Set Visibility action.", HideFromUI = true)]
    public class IN_AddInputsToPlaySetVisibilityToyCommand : ScriptingCommandWithFacade<AddInputsToNewPlaySetVisibilityToyCommand>
    {
        /// <summary>
        /// Defaults to a new IN_AddSetVisibilityAction, which pairs the add-inputs command with
        /// this visibility action.
        /// </summary>
        public override UI.Interfaces.Commands.IScriptingCommand MappedSetCommand { get; set; } = new IN_AddSetVisibilityAction();
    }
}
