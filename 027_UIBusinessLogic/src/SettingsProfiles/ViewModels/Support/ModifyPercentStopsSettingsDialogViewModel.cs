/*
 * Dialog view model for percent-stop color settings, editing the number of stops and the color
 * style. Both are held in a shared PercentStopColorCharacteristics object. Every edit is a
 * ModifyPercentStopsCommand that takes the edited value plus the current value of the other
 * setting. Load starts an OperationGrouper that re-checks Accept after grouped commands, then runs
 * one command with the current values. Accept commits the recorded commands as one wrapped
 * operation, or cancels if there are none. Cancel reverts them before closing.
 */
using GARSALIA.Core;
using Prism.Commands;
using System;
using System.Windows.Input;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;
using UI.BusinessLogic.Commands;

namespace UI.BusinessLogic.SettingsProfiles.ViewModels.Support
{
    public class ModifyPercentStopsSettingsDialogViewModel : ViewBoss
    {
        public override string MatchingViewOverride => "ModifyPercentStopsDialogView";

        public ModifyPercentStopsSettingsDialogViewModel(IFacade facade, DynamicColorizerSettings settings)
            : base(new WindowParameters { IsResizable = true },
                   facade: facade)
        {
            _settings = settings;
            _percentStopColorCharacteristics = PercentStopColorCharacteristics.Create(settings.StopColorSettings);

            PercentStopsColorStyle = CreatePercentStopsStyleSelector();
            NumberOfStops = CreateNumberOfStopsIterator();
            Accept = CreateAcceptAsyncDelegateCommand();
        }

        [Refreshable]
        public SelectableValue<String> PercentStopsColorStyle { get; }

        [Refreshable]
        public IntIterator NumberOfStops { get; }

        public AsyncDelegateCommand Accept { get; private set; }
        /// <summary>
        /// OnUserCanceled reverts the grouped commands before the window is force-closed.
        /// </summary>
        public ICommand Cancel => new DelegateCommand(() => { OnUserCanceled(); ForceClose(); });

        public override void OnUserCanceled()
        {
            // Blocks the calling thread until the revert finishes, before base cancel handling
            // runs.
            _operationGrouper.CancelChanges().Wait();

            base.OnUserCanceled();
        }

        private AsyncDelegateCommand CreateAcceptAsyncDelegateCommand()
        {
            return new AsyncDelegateCommand(
                       async _ =>
                       {
                           // With recorded commands, commit them under one
                           // Modify_Custom_Colorization_Style label; with none, cancel, and close
                           // in either case.
                           if (_operationGrouper.CommandsExecuted)
                           {
                               await _operationGrouper.Accept(AcceptAction.WrapCommands(CommandStrings.Modify_Custom_Colorization_Style));
                           }
                           else
                           {
                               await _operationGrouper.CancelChanges();
                           }

                           ForceClose();
                       },
                       _ => ChangesMade());
        }

        private IntValue CreateNumberOfStopsIntValue()
        {
            // The displayed count is the stored NumberOfStops plus 2, and edits subtract 2 again.
            // The displayed range 2 to 32 therefore stores 0 to 30. For example, choosing 5 sends
            // a command with 3.
            return new IntValue(() => Facade,
                                () => PropertyStrings.Number_of_Stops,
                                DisplayPropertyTooltip.None,
                                false)
            {
                DataSource = () => _percentStopColorCharacteristics.NumberOfStops + 2,
                CommandWhenChanged = (int val) => new ModifyPercentStopsCommand(Facade, _settings.StopColorSettings, _percentStopColorCharacteristics, val - 2, _percentStopColorCharacteristics.PercentStopsColorStyle),
                MaxValue = 32,
                MinValue = 2
            };
        }

        private IntIterator CreateNumberOfStopsIterator()
        {
            var numberOfStopsIntValue = CreateNumberOfStopsIntValue();

            // The iterator's own change callback is empty; changes take effect through the
            // IntValue's CommandWhenChanged.
            return new IntIterator(() => Facade, numberOfStopsIntValue, (int val) => { });
        }

        private SelectableValue<String> CreatePercentStopsStyleSelector()
        {
            // A style change keeps the current stop count and replaces only the style.
            return SelectableValueBuilder.Create(new PercentStopsColorStyleSelectorSettings(() => _percentStopColorCharacteristics.PercentStopsColorStyle,
                                                                                            (PercentStopsColorStyle newStyle) => new ModifyPercentStopsCommand(Facade, _settings.StopColorSettings, _percentStopColorCharacteristics, _percentStopColorCharacteristics.NumberOfStops, newStyle)));
        }

        private Boolean ChangesMade()
        {
            // Reports false before Load, because the grouper is not created until then.
            return _operationGrouper?.CommandsExecuted ?? false;
        }

        public override void Load(IGarsaliaWindow window = null)
        {
            base.Load(window);

            // Created after base.Load, and before the initial command below, so that command runs
            // while the grouper exists.
            _operationGrouper = OperationGrouper.CaptureAllCommands(ActiveFacade, () => Accept.RaiseCanExecuteChangedOnUi());

            // Re-applies the current count and style unchanged.
            ModifyPercentStopsCommand command = new ModifyPercentStopsCommand(Facade, _settings.StopColorSettings, _percentStopColorCharacteristics, _percentStopColorCharacteristics.NumberOfStops, 
                _percentStopColorCharacteristics.PercentStopsColorStyle);
            command.Run();
        }

        private readonly DynamicColorizerSettings _settings;

        private readonly PercentStopColorCharacteristics _percentStopColorCharacteristics;

        private OperationGrouper _operationGrouper;

        public override String Title => PropertyStrings.Boundaries_PercentStopsDialog;
    }
}
