/*
 * Adds a play toy bound to an existing watch window, then sets whether that window opens or closes
 * during play. OnGetCommandFromThis parses the WatchWindow path into a WatchWindowToy and builds
 * the add-with-data command for the active play list. After that command runs, HarvestResults
 * checks CommonInit and parses WindowState as an OpenOrCloseOption. It then applies the value
 * through PlayWatchWindowViewModel's open/close command. AutoCompleteSource lets the editor offer
 * enum member names for WindowState.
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
    [ExposeToScripting(Description = "Add Show/Hide Watch Window action.")]
    public class IN_AddShowHideWatchWindowAction : IN_AddActionWithDataBase<AddPlayToyWithDataCommand<GARSALIA.Data.Metrology.PlayWatchWindow, GARSALIA.Data.Metrology.WatchWindowToy>, GARSALIA.Data.Metrology.PlayWatchWindow, GARSALIA.Data.Metrology.WatchWindowToy>
    {
        public IN_AddShowHideWatchWindowAction()
        {
        }

        /// <summary>
        /// wwName is stored unparsed; the path is only resolved when OnGetCommandFromThis builds
        /// the command.
        /// </summary>
        public IN_AddShowHideWatchWindowAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false, double timeoutDuration = 1, string wwName = "", string showHideWindow = nameof(UI.Interfaces.Dialogs.OpenOrCloseOption.Open))
            : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            WatchWindow = wwName;
            WindowState = showHideWindow;
        }

        protected override AddPlayToyWithDataCommand<GARSALIA.Data.Metrology.PlayWatchWindow, GARSALIA.Data.Metrology.WatchWindowToy> OnGetCommandFromThis()
        {
            // Converts the path text to the watch window toy that becomes the data of the new play
            // toy.
            InputValidator.Parse<GARSALIA.Data.Metrology.WatchWindowToy>(() => WatchWindow, out var watchWindow);
            return new AddPlayToyWithDataCommand<GARSALIA.Data.Metrology.PlayWatchWindow, GARSALIA.Data.Metrology.WatchWindowToy>(CurrentFacade, PropertyStrings.Show_Hide_Watch_Window, CurrentFacade.PlayToysManager.ActivePlayList, watchWindow, PropertyStrings.Show_Hide_Watch_Window);
        }

        /// <summary>
        /// Harvest command from the result of executing the command.
        /// If the command was a sub-command of the play action creation, FillCommandFromThis would have already been called to set properties on the command. But the FillCommandFromThis might have failed to set the results.
        /// </summary>
        protected override void HarvestResults()
        {
            // Stops with a Failure-level script error if the new toy cannot be initialised.
            if (!CommonInit(_command.Facade, _command.NewToy))
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            // If the new toy has no PlayWatchWindowViewModel, the window state is left unset and
            // no error is raised.
            var vm = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlayWatchWindowViewModel;
            if (vm != null)
            {
                // The string is parsed as an OpenOrCloseOption; with the default "Open", the
                // result is OpenOrCloseOption.Open.
                InputValidator.Parse<OpenOrCloseOption>(() => WindowState, out var displayState);
                var cmd = vm.GetSetOpenOrCloseCommand((OpenOrCloseOption)displayState);
                RunSync(cmd);
            }
        }

        /// <summary>
        /// MappedArgument "NewToy" ties the path to the add command's NewToy argument, and this
        /// input sits at index 6 ahead of WindowState.
        /// </summary>
        [ViewModelToyInput("Watch Window path", typeof(PlayWatchWindowViewModel), typeof(GARSALIA.Data.Metrology.PlayWatchWindow), typeof(GARSALIA.Data.Metrology.WatchWindowToy), GARSALIA.Data.Framework.PrescribedChild.Criteria, null, 6, true, MappedArgument="NewToy")]
        public string WatchWindow { get; set; }

        /// <summary>
        /// Binds to OpenOrCloseDisplay.CurrentSelection on the view model; the property initializer
        /// matches the attribute's "Open" default.
        /// </summary>
        [ViewModelEnumInput("Show/Hide Watch Window display.", typeof(PlayWatchWindowViewModel), typeof(UI.Interfaces.Dialogs.OpenOrCloseOption), MappedArgument = nameof(PlayWatchWindowViewModel.OpenOrCloseDisplay) + "." + nameof(PlayWatchWindowViewModel.OpenOrCloseDisplay.CurrentSelection), Default = nameof(UI.Interfaces.Dialogs.OpenOrCloseOption.Open), Index = 7)]
        public string WindowState { get; set; } = nameof(UI.Interfaces.Dialogs.OpenOrCloseOption.Open);

        public override string Description => $"{Strings.Add} {PropertyStrings.Show_Hide_Watch_Window} {Strings.Action}";

        [AutoCompleteEnum]
        public static (System.Type autoCompleteEnumType, List<string>) AutoCompleteSource(IFacade _, string propertyName)
        {

            // Only WindowState gets an enum source; every other property name yields (null, null).
            return (propertyName == nameof(WindowState)) ? (typeof(OpenOrCloseOption), null) : (null, null);
        }


    }
}
