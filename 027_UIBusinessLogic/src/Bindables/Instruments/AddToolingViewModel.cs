/*
 * Edits, in a window, the list of tooling definitions held by the tooling manager. The constructor
 * copies the defined tooling without the None-type entry and starts an OperationGrouper over
 * commands run through the facade, so adding and removing entries run as GenericCommands with Do
 * and Undo steps. Cancel rolls the grouped changes back through the grouper. Save writes the list
 * back to settings, re-applies each connected instrument's active tooling and accepts the group.
 * Save stays disabled until the grouper's undo stack holds something and the selected entry's name
 * is valid.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.SettingsModels;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class AddToolingViewModel : ViewBoss
    {
        private readonly IFacade _facade;
        private OperationGrouper OperationGrouper { get; }
        private ToolingDefinitionBindable _selectedToolingDefinition;
        public AddToolingViewModel(IFacade facade) : base(new WindowParameters())
        {
            _facade = facade;
            // The None-type entry is left out here so it can't be selected, edited or removed;
            // OnSave puts a fresh one back at index 0 before saving.
            ToolingDefinitions = new SafeObservableCollection<ToolingDefinitionBindable>(ToolingManager.DefinedTooling.OfType<ToolingDefinitionBindable>().Where(t => !(t.ToolingDefinition.ToolingDefinitionType is NoneToolingType))){NeverOnUiThread = false};
            foreach (var toolingDefinitionBindable in ToolingDefinitions)
                toolingDefinitionBindable.InvalidName = InvalidName;
            _selectedToolingDefinition = ToolingDefinitions.FirstOrDefault();
            // OnCancel rolls back through this grouper, OnSave accepts it, and SaveEnabled reads
            // its undo stack.
            OperationGrouper = OperationGrouper.CaptureAllCommands(_facade);
        }

        private ToolingManager ToolingManager => (ToolingManager)_facade.InstManager.ToolingManager;

        public bool CanAddNewTooling => ToolingDefinitions.Any();
        public SafeObservableCollection<ToolingDefinitionBindable> ToolingDefinitions { get; private set; }

        [Refreshable]
        public ToolingDefinitionBindable SelectedToolingDefinition
        {
            get => _selectedToolingDefinition;
            set
            {
                _selectedToolingDefinition = value;
                RaisePropertyChanged();
                // ReSharper disable once PossibleInvalidCastException
                Facade.RequestRefresh(this);
            }
        }
        
        /// <summary>
        /// A new command object is built on each read. It can run only while the current selection
        /// has no invalid name, so a second entry can't be added while one name is still invalid.
        /// </summary>
        public ICommand AddNewTooling => new DelegateCommand(() =>
        {
            var toolingCmd = new GenericCommand(_facade);

            var toolingDefinition = new ToolingDefinition();
            // A new entry starts with the first static radius option and its unit, a pin-nest type
            // built from .125 and 1, and a profile name not yet used in the list.
            var defaultRadius = RadiusWithUnits.StaticRadiusOptions.First();
            toolingDefinition.ForProbeRadius = defaultRadius.Radius;
            toolingDefinition.ProbeUnits = defaultRadius.Unit;
            toolingDefinition.ToolingDefinitionType = new PinNestToolingType(.125, 1);
            toolingDefinition.ProfileName = NextNewProfileName(ToolingDefinitions);
            var newBindable = new ToolingDefinitionBindable(_facade, toolingDefinition);
            newBindable.InvalidName = InvalidName;
            
            // The entry is added and selected through the dispatcher, and a refresh is then
            // requested for the window.
            toolingCmd.OnDo = async () =>
            {
                await GarsaliaLightVmBase.Dispatcher.BeginInvoke(() =>
                {
                    ToolingDefinitions.Add(newBindable);
                    SelectedToolingDefinition = newBindable;
                });

                Facade.RequestRefresh(this);
            };

            // Undo removes the same bindable instance and selects the first remaining entry, or
            // null when the list is empty.
            toolingCmd.OnUndo = async () =>
            {
                await GarsaliaLightVmBase.Dispatcher.BeginInvoke(() =>
                {
                    ToolingDefinitions.Remove(newBindable);
                    SelectedToolingDefinition = ToolingDefinitions.FirstOrDefault();
                });
            };

            toolingCmd.Run();
        }, () => CanChangeSelectedToolingDefinition);

        /// <summary>
        /// Returns true when any entry in the list already shows the proposed name.
        /// </summary>
        private bool InvalidName(string proposedName)
        {
            return ToolingDefinitions.Any(t => t.ProfileName.BindableText.Equals(proposedName));
        }

        private AsyncDelegateCommand _removeCurrentTooling;
        /// <summary>
        /// This command is cached on first read, unlike the others, so ProcessorRefresh can raise
        /// CanExecuteChanged on it; it can run only while the list has entries.
        /// </summary>
        public ICommand RemoveCurrentTooling =>
            _removeCurrentTooling ??= new AsyncDelegateCommand(
                async _ =>
                {
                    // Must do this because the next element changes from running the "Do()" for RemoveTooling
                    // If SelectedToolingDefinition is ever kept as a variable, this becomes unnecessary
                    await new GenericCommand(_facade)
                    {
                        OnDo = async () =>
                        {
                            await GarsaliaLightVmBase.Dispatcher.BeginInvoke(() =>
                            {
                                var newDefinitionToSelect = ToolingDefinitions.GetNextElementInListIfCurrentRemoved(SelectedToolingDefinition);
                                ToolingDefinitions.Remove(SelectedToolingDefinition);
                                SelectedToolingDefinition = newDefinitionToSelect;
                            });

                            Facade.RequestRefresh(this);
                        },
                        OnUndo = async () =>
                        {
                        }
                    }.Run();
                },
                o => ToolingDefinitions.Any()
            );

        public ICommand OnCancel => new DelegateCommand(async () =>
        {
            await OperationGrouper.CancelChanges();
            ForceClose();
        });

        protected override void OnDispose()
        {
            _selectedToolingDefinition = null;
            base.OnDispose();
        }

        public ICommand OnSave => new DelegateCommand(async () =>
        {
            // The None-type entry that the constructor filtered out is restored at the head of the
            // list, so the saved list contains it again.
            ToolingDefinitions.Insert(0, new ToolingDefinitionBindable(Facade, new ToolingDefinition() { ToolingDefinitionType = new NoneToolingType() }));

            // Save to settings
            ToolingManager.SetToolingDefinitions([.. ToolingDefinitions]);

            // For each connected instrument, the active tooling is looked up again among that
            // instrument's defined tooling; if no entry matches it, the None-type entry is chosen
            // instead.
            foreach (var liveInstrumentVm in _facade.InstManager.ConnectedInstruments.OfType<InstrumentToyViewModel>().Select(s => s.LiveInstrumentVM))
            {
                var toolToSet = liveInstrumentVm.DefinedTooling.FirstOrDefault(definedTooling => definedTooling.ToolingDefinition == liveInstrumentVm.ActiveTooling)?.ToolingDefinition;
                if (toolToSet is null)
                {
                    toolToSet = liveInstrumentVm.DefinedTooling.First(t => t.ToolingDefinition.ToolingDefinitionType is NoneToolingType).ToolingDefinition;
                }
                liveInstrumentVm.SetActiveTooling(toolToSet);
                
                Facade.RequestRefresh(liveInstrumentVm);
            }

            // Accept commits the grouped commands instead of rolling them back, and then the
            // window closes.
            await OperationGrouper.Accept(AcceptAction.DoNothing);
            ForceClose();
        }, () => SaveEnabled);

        /// <summary>
        /// True when nothing is selected, because the null-conditional result is null and null !=
        /// true; otherwise true only while the selected name isn't flagged invalid.
        /// </summary>
        public bool CanChangeSelectedToolingDefinition => SelectedToolingDefinition?.ProfileName.DisplayValueIsInvalid != true;
        public bool SaveEnabled => OperationGrouper.DesiredRunner.Undoer.Undos.Any() && CanChangeSelectedToolingDefinition;

        /// <summary>
        /// Starts from the localized New Tooling text and applies IncrementName until no definition
        /// in the list has that profile name. With an empty list, the base text is returned
        /// unchanged.
        /// </summary>
        public static string NextNewProfileName(IList<ToolingDefinitionBindable> toolingDefinitions)
        {
            var suggestedName = PropertyStrings.New_Tooling;
            while (toolingDefinitions.Select(t => t.ToolingDefinition.ProfileName).Contains(suggestedName)) suggestedName = suggestedName.IncrementName();
            return suggestedName;
        }

        public override string Title => PropertyStrings.Tooling_Manager;
        /// <summary>
        /// These derived properties don't raise change notifications on their own, so each refresh
        /// re-raises them and re-evaluates the remove command. Every bindable is then queued for
        /// its own refresh.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            RaisePropertyChanged(nameof(CanAddNewTooling));
            RaisePropertyChanged(nameof(OnSave));
            RaisePropertyChanged(nameof(SaveEnabled));
            RaisePropertyChanged(nameof(CanChangeSelectedToolingDefinition));
            _removeCurrentTooling.RaiseCanExecuteChangedOnUi();

            foreach (var toolingDefinitionBindable in ToolingDefinitions)
                Facade.RequestRefresh(toolingDefinitionBindable);
        }
    }
}
