/*
 * Adds a play toy bound to an existing criteria window, then sets whether that window opens or
 * closes during play. OnGetCommandFromThis parses the CriteriaWindow path into a CriteriaWindowToy
 * and passes it as the data of the add command for the active play list. HarvestResults then
 * checks CommonInit and parses WindowState as an OpenOrCloseOption. The value goes to the command
 * from the PlayCriteriaWindowViewModel, run synchronously. AutoCompleteSource tells the editor
 * that WindowState takes OpenOrCloseOption member names.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using System.Collections.Generic;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace BrasaVel.Actions.PlayActions
{
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Add Show/Hide Criteria Window action.")]
    public class IN_AddShowHideCriteriaWindowAction : IN_AddActionWithDataBase<AddPlayToyWithDataCommand<GARSALIA.Data.Metrology.Play_Toys.PlayCriteriaWindow, GARSALIA.Data.Metrology.CriteriaWindowToy>, GARSALIA.Data.Metrology.Play_Toys.PlayCriteriaWindow, GARSALIA.Data.Metrology.CriteriaWindowToy>
    {
        public IN_AddShowHideCriteriaWindowAction()
        {
        }

        /// <summary>
        /// showHideWindow defaults to the text "Open" through nameof, so it stays in step if the
        /// enum member is renamed.
        /// </summary>
        public IN_AddShowHideCriteriaWindowAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false, double timeoutDuration = 1, string critWindowName = "", string showHideWindow = nameof(UI.Interfaces.Dialogs.OpenOrCloseOption.Open))
            : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            CriteriaWindow = critWindowName;
            WindowState = showHideWindow;
        }

        /// <summary>
        /// MappedArgument "NewToy" ties this path input to the NewToy argument of the add command.
        /// </summary>
        [ViewModelToyInput("Criteria Window path", typeof(PlayCriteriaWindowViewModel), typeof(GARSALIA.Data.Metrology.Play_Toys.PlayCriteriaWindow), typeof(GARSALIA.Data.Metrology.CriteriaWindowToy), GARSALIA.Data.Framework.PrescribedChild.Criteria, null, 6, true, MappedArgument="NewToy")]
        public string CriteriaWindow { get; set; }

        /// <summary>
        /// Holds an OpenOrCloseOption member name as text; the initializer makes the parameterless
        /// constructor start at "Open" as well.
        /// </summary>
        [ViewModelEnumInput("Show/Hide Criteria Window display.", typeof(PlayCriteriaWindowViewModel), typeof(UI.Interfaces.Dialogs.OpenOrCloseOption), MappedArgument = nameof(PlayCriteriaWindowViewModel.OpenOrCloseDisplay) + "." + nameof(PlayCriteriaWindowViewModel.OpenOrCloseDisplay.CurrentSelection), Default = nameof(UI.Interfaces.Dialogs.OpenOrCloseOption.Open), Index = 7)]
        public string WindowState { get; set; } = nameof(UI.Interfaces.Dialogs.OpenOrCloseOption.Open);

        public override string Description => $"{Strings.Add} {PropertyStrings.Show_Hide_Criteria_Window} {Strings.Action}";

        [AutoCompleteEnum]
        public static (System.Type autoCompleteEnumType, List<string>) AutoCompleteSource(IFacade _, string propertyName)
        {

            // Returns the enum type with no explicit list for WindowState, and (null, null) for
            // any other property; the facade argument is ignored.
            return (propertyName == nameof(WindowState)) ? (typeof(OpenOrCloseOption), null) : (null, null);
        }

        protected override void HarvestResults()
        {
            if (!CommonInit(_command.Facade, _command.NewToy))
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            var vm = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlayCriteriaWindowViewModel;
            if (vm != null)
            {
                // WindowState is parsed only here, after the toy exists. With the default "Open",
                // displayState becomes OpenOrCloseOption.Open.
                InputValidator.Parse<OpenOrCloseOption>(() => WindowState, out var displayState);
                var cmd = vm.GetSetOpenOrCloseCommand((OpenOrCloseOption)displayState);
                RunSync(cmd);
            }
        }

        protected override AddPlayToyWithDataCommand<GARSALIA.Data.Metrology.Play_Toys.PlayCriteriaWindow, GARSALIA.Data.Metrology.CriteriaWindowToy> OnGetCommandFromThis()
        {
            // The path is resolved to a toy before the add command is built, because the command
            // carries that toy as its data.
            InputValidator.Parse<GARSALIA.Data.Metrology.CriteriaWindowToy>(() => CriteriaWindow, out var critWindow);
            return new AddPlayToyWithDataCommand<GARSALIA.Data.Metrology.Play_Toys.PlayCriteriaWindow, GARSALIA.Data.Metrology.CriteriaWindowToy>(CurrentFacade, PropertyStrings.Show_Hide_Criteria_Window, CurrentFacade.PlayToysManager.ActivePlayList, critWindow, PropertyStrings.Show_Hide_Criteria_Window);
        }
    }
}
