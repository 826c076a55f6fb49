/*
 * Backs a dialog that edits the lower and upper tolerance limits of a list of components belonging
 * to one watch window toy. The constructor starts an operation grouper whose refresh callback
 * updates both the toy's view model and this dialog. It then turns each component into a row whose
 * length or angle values and two on/off toggles issue commands against the component's source
 * data. Bulk actions (all low, all high, set all) build the per-row commands, wrap them in one
 * MultiCommand and run it. SaveAndClose passes the grouped changes to the grouper's Accept, while
 * Cancel asks the grouper to cancel them before closing.
 */
using GARSALIA.Data.Metrology;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using UI.BusinessLogic.ViewModels.Base;
using Prism.Commands;
using System.Linq;
using GARSALIA.Core;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces;
using System.Windows.Input;
using UI.BusinessLogic.Helpers;
using System.Threading.Tasks;
using UI.Interfaces.Attributes;
using UI.Localization;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;
using LengthValue = UI.BusinessLogic.DisplayProperties.LengthValue;
using AngleValue = UI.BusinessLogic.DisplayProperties.AngleValue;

namespace UI.BusinessLogic.Bindables.Instruments
{
    /// <summary>
    /// Every edit made here, including the Set All number, goes through a command built from Facade
    /// rather than a direct assignment.
    /// </summary>
    public class WatchWindowToleranceViewModel : ViewBoss
    {
        private readonly WatchWindowToy _toy;
        /// <summary>
        /// One row per supplied component, filled once by SetDataContexts and never cleared here.
        /// </summary>
        public ObservableCollection<WatchWindowToleranceRowDataContext> EditToleranceData { get; private set; } = new ObservableCollection<WatchWindowToleranceRowDataContext>();
        private readonly WatchWindowToyViewModel _watchWindowToyVm;

        private readonly OperationGrouper _operationGrouper;

        public WatchWindowToleranceViewModel(IFacade facade, WatchWindowToy toy, List<EditToleranceComponent> dataSource)
            : base(new WindowParameters(null, true, null, true, true), null, true, false, true, false, facade)
        {
            _toy = toy;
            // The cast requires the manager to return a WatchWindowToyViewModel for this toy; any
            // other type throws InvalidCastException before any rows exist.
            _watchWindowToyVm = (WatchWindowToyViewModel)facade.ViewModelManager.ViewModelForToy(_toy);

            // The grouper is created before the rows are built. Its callback refreshes the toy's
            // view model first and then this dialog.
            _operationGrouper = OperationGrouper.CaptureAllCommands(facade, () =>
            {
                _watchWindowToyVm.ProcessorRefresh();
                ProcessorRefresh();
            });            

            // Rows come last because their command lambdas capture _toy and Facade, which are set
            // by this point.
            SetDataContexts(dataSource);
        }

        private void SetDataContexts(List<EditToleranceComponent> dataSource)
        {
            for (int ind = 0; ind < dataSource.Count; ind++)
            {
                // component is a fresh local on each pass, so each row's lambdas keep their own
                // component rather than the last one in the list.
                var component = dataSource[ind];

                // The type of the low value chooses the branch, and the high value is then cast to
                // that same type, so a component must hold two values of one kind. A component of
                // neither kind gets no commands or enabled checks but still gets a row. In each
                // branch, edits write SourceData's Lower or Upper through a reordering command
                // with the range info from GetToleranceDeviationRangeInfo, then refresh this
                // dialog. Each box is enabled only while the matching Use flag is true.
                if (component.ToleranceLowValue is LengthValue)
                {
                    ((LengthValue)component.ToleranceLowValue).CommandWhenChanged = (val) =>
                        new SetViewModelPropertyAndReorderCollectionCommand(Facade,
                        component.SourceData.GetPropOrField("Lower"),
                        _toy,
                        toyVm => component.SourceData,
                        SetViewModelPropertyAndReorderCollectionCommand.GetToleranceDeviationRangeInfo(component.SourceData),
                        val) { ExtraRefreshAction = ProcessorRefresh };
                    ((LengthValue)component.ToleranceLowValue).EnabledCheck = () => component.SourceData.UseLower;
                    
                    ((LengthValue)component.ToleranceHighValue).CommandWhenChanged = (val) =>
                        new SetViewModelPropertyAndReorderCollectionCommand(Facade,
                        component.SourceData.GetPropOrField("Upper"),
                        _toy,
                        toyVm => component.SourceData,
                        SetViewModelPropertyAndReorderCollectionCommand.GetToleranceDeviationRangeInfo(component.SourceData),
                        val) { ExtraRefreshAction = ProcessorRefresh };
                    ((LengthValue)component.ToleranceHighValue).EnabledCheck = () => component.SourceData.UseUpper;
                }
                else if (component.ToleranceLowValue is AngleValue)
                {
                    ((AngleValue)component.ToleranceLowValue).CommandWhenChanged = (val) =>
                        new SetViewModelPropertyAndReorderCollectionCommand(Facade,
                        component.SourceData.GetPropOrField("Lower"),
                        _toy,
                        toyVm => component.SourceData,
                        SetViewModelPropertyAndReorderCollectionCommand.GetToleranceDeviationRangeInfo(component.SourceData),
                        val) { ExtraRefreshAction = ProcessorRefresh };
                    ((AngleValue)component.ToleranceLowValue).EnabledCheck = () => component.SourceData.UseLower;

                    ((AngleValue)component.ToleranceHighValue).CommandWhenChanged = (val) =>
                        new SetViewModelPropertyAndReorderCollectionCommand(Facade,
                        component.SourceData.GetPropOrField("Upper"),
                        _toy,
                        toyVm => component.SourceData,
                        SetViewModelPropertyAndReorderCollectionCommand.GetToleranceDeviationRangeInfo(component.SourceData),
                        val)
                    { ExtraRefreshAction = ProcessorRefresh };
                    ((AngleValue)component.ToleranceHighValue).EnabledCheck = () => component.SourceData.UseUpper;
                }

                // Despite its name, higher reads and writes UseLower and becomes the row's
                // ShowLow. lower below mirrors UseUpper and becomes ShowHigh, so each toggle pairs
                // with the matching limit. The () => null label gives the toggles no text.
                var higher = new BoolValue(() => null, DisplayPropertyTooltip.None)
                {
                    DataSource = () => component.SourceData.UseLower,
                    CommandWhenChanged = (val) =>
                        new SetViewModelPropertyCommand(Facade,
                        component.SourceData.GetPropOrField("UseLower"),
                        new System.Collections.Generic.List<Toy>() { _toy },
                        (toyVm) => component.SourceData, val)
                };

                var lower = new BoolValue(() => null, DisplayPropertyTooltip.None)
                {
                    DataSource = () => component.SourceData.UseUpper,
                    CommandWhenChanged = (val) =>
                        new SetViewModelPropertyCommand(Facade,
                        component.SourceData.GetPropOrField("UseUpper"),
                        new System.Collections.Generic.List<Toy>() { _toy },
                        (toyVm) => component.SourceData, val)
                };
                // Rows keep dataSource order. Length slots are filled only for LengthValue values
                // and angle slots only for AngleValue values, so in each pair at most one is
                // non-null.
                EditToleranceData.Add(new WatchWindowToleranceRowDataContext()
                {
                    Label = component.Label,
                    LowLength = component.ToleranceLowValue is LengthValue ? ((LengthValue)component.ToleranceLowValue) : null,
                    HighLength = component.ToleranceHighValue is LengthValue ? ((LengthValue)component.ToleranceHighValue) : null,
                    LowAngle = component.ToleranceLowValue is AngleValue ? ((AngleValue)component.ToleranceLowValue) : null,
                    HighAngle = component.ToleranceHighValue is AngleValue ? ((AngleValue)component.ToleranceHighValue) : null,
                    ShowHigh = lower,
                    ShowLow = higher,
                });
            }
        }

        /// <summary>
        /// Only builds the commands, one per row, each setting UseLower to useLow. Nothing runs
        /// until the caller runs the result.
        /// </summary>
        private List<ICommandBase> UseLowCommands(bool useLow)
        {
            var commandList = new List<ICommandBase>();
            foreach (WatchWindowToleranceRowDataContext ToleranceDataContext in EditToleranceData)
            {
                commandList.Add(ToleranceDataContext.ShowLow.CommandWhenChanged(useLow));
            }

            return commandList;
        }

        /// <summary>
        /// Created lazily on first get and reused afterwards, so its lambdas always read the
        /// current EditToleranceData.
        /// </summary>
        private BoolValue _useAllLow;
        [Refreshable]
        public BoolValue UseAllLow
        {
            get
            {
                if ((_useAllLow == null))
                {
                    _useAllLow = new BoolValue(() => Strings.Low, DisplayPropertyTooltip.None)
                    {
                        DataSource = () =>
                        {
                            // Tri-state summary of the rows: with 3 rows and 2 on, togglesOn is 2,
                            // giving null (mixed). With 3 on it is true, and with 0 it is false.
                            // With no rows, 0 equals Count, so it reports true.
                            int togglesOn = EditToleranceData.Count(t => t.ShowLow.BuildingValue);
                            if (togglesOn == EditToleranceData.Count)
                                return true;
                            else if (togglesOn > 0)
                                return null;
                            else
                                return false;
                        },
                        CommandWhenChanged = (val) => MultiCommand.CreateForUnexecutedCommands(UseLowCommands(val), PropertyStrings.Set_Watch_Window_Tolerance)
                    };
                }

                return _useAllLow;
            }
        }

        /// <summary>
        /// Same as UseLowCommands but for each row's ShowHigh toggle, which writes UseUpper.
        /// </summary>
        private List<ICommandBase> UseHighCommands(bool useHigh)
        {
            var commandList = new List<ICommandBase>();
            foreach (WatchWindowToleranceRowDataContext ToleranceDataContext in EditToleranceData)
            {
                commandList.Add(ToleranceDataContext.ShowHigh.CommandWhenChanged(useHigh));
            }

            return commandList;
        }

        private BoolValue _useAllHigh;
        [Refreshable]
        public BoolValue UseAllHigh
        {
            get
            {
                if ((_useAllHigh == null))
                {
                    _useAllHigh = new BoolValue(() => Strings.High, DisplayPropertyTooltip.None)
                    {
                        DataSource = () =>
                        {
                            // Same tri-state rule as UseAllLow, applied to ShowHigh.
                            int togglesOn = EditToleranceData.Count(t => t.ShowHigh.BuildingValue);
                            if (togglesOn == EditToleranceData.Count)
                                return true;
                            else if (togglesOn > 0)
                                return null;
                            else
                                return false;
                        },
                        CommandWhenChanged = (val) => MultiCommand.CreateForUnexecutedCommands(UseHighCommands(val), PropertyStrings.Set_Watch_Window_Tolerance)
                    };
                }

                return _useAllHigh;
            }
        }

        private LengthValue _setAllValue;
        [Refreshable]
        public LengthValue SetAllValue
        {
            get
            {
                if (_setAllValue == null)
                {
                    // The user's entry is stored by writing the field named "_setValue" through a
                    // command, so renaming that field breaks the lookup. The stored number is what
                    // the three bulk commands read.
                    _setAllValue = new LengthValue(() => Facade, () => Strings.Set_All, DisplayPropertyTooltip.None, false)
                    {
                        DataSource = () => _setValue,
                        OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, this, "_setValue", _setAllValue.BuildingValue),
                    };
                }
                return _setAllValue;
            }
        }

        /// <summary>
        /// Returns an unrun command. Each row uses its length value if present, else its angle
        /// value. An enable-ShowHigh command is added for every row, even a row with neither value.
        /// </summary>
        private ICommandBase SetAllHighValues(double newTolerance)
        {
            var commandList = new List<ICommandBase>();
            foreach (WatchWindowToleranceRowDataContext ToleranceDataContext in EditToleranceData)
            {
                var highLength = ToleranceDataContext.HighLength;
                if (highLength != null)
                {
                    commandList.Add(highLength.CommandWhenChanged(newTolerance));
                }
                else if (ToleranceDataContext.HighAngle != null)
                {
                    commandList.Add(ToleranceDataContext.HighAngle.CommandWhenChanged(newTolerance));
                }
                commandList.Add(ToleranceDataContext.ShowHigh.CommandWhenChanged(true));
            }

            return MultiCommand.CreateForUnexecutedCommands(commandList);
        }

        /// <summary>
        /// Mirror of SetAllHighValues for the low side: sets each row's low value and turns ShowLow
        /// on.
        /// </summary>
        private ICommandBase SetAllLowValues(double newTolerance)
        {
            var commandList = new List<ICommandBase>();
            foreach (WatchWindowToleranceRowDataContext ToleranceDataContext in EditToleranceData)
            {
                var lowLength = ToleranceDataContext.LowLength;
                if (lowLength != null) 
                {
                    commandList.Add(lowLength.CommandWhenChanged(newTolerance));
                }
                else if (ToleranceDataContext.LowAngle != null)
                {
                    commandList.Add(ToleranceDataContext.LowAngle.CommandWhenChanged(newTolerance));
                }
                commandList.Add(ToleranceDataContext.ShowLow.CommandWhenChanged(true));
            }

            return MultiCommand.CreateForUnexecutedCommands(commandList);
        }


        /// <summary>
        /// Starting value for the Set All field. It is read when a bulk command executes, not when
        /// the command is created.
        /// </summary>
        private double _setValue = 0.005;

        /// <summary>
        /// A new DelegateCommand is returned on every get. Executing it builds the row commands and
        /// runs them at once.
        /// </summary>
        public ICommand SetHighValues
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    SetAllHighValues(_setValue).Run();
                });
            }
        }
        
        public ICommand SetLowValues
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    SetAllLowValues(_setValue).Run();
                });
            }
        }

        public ICommand SetAllValues
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // The sign of the entered number is ignored: 0.005 or -0.005 both give a low
                    // of -0.005 and a high of 0.005.
                    var postitive = Math.Abs(_setValue);
                    var negative = -1.0 * postitive;
                    var highCommand = SetAllHighValues(postitive);
                    var lowCommand = SetAllLowValues(negative);
                    // Low and high commands are combined, low first, into one command that is run
                    // once.
                    MultiCommand.CreateForUnexecutedCommands(new List<ICommandBase>() { lowCommand, highCommand }).Run();
                });
            }
        }

        public ICommand SaveAndClose
        {
            get
            {
                return new AsyncDelegateCommand(async f =>
                {
                    // Awaited so the window closes only after the grouper has finished accepting
                    // the changes under the Set_Watch_Window_Tolerance label.
                    await _operationGrouper.Accept(AcceptAction.WrapCommands(PropertyStrings.Set_Watch_Window_Tolerance));
                    ForceClose();
                });
            }
        }

        public ICommand Cancel
        {
            get
            {
                return new DelegateCommand(OnUserCanceled);
            }
        }

        public override void OnUserCanceled()
        {
            // The cancel runs on the thread pool and is not awaited, so the window closes without
            // waiting for it, and any exception it throws is not observed here.
            Task.Run(() => _operationGrouper.CancelChanges());
            base.OnUserCanceled();
            ForceClose();
        }

        public override string Title
        {
            get { return PropertyStrings.Edit_Watch_Window_Tolerances; }
        }

        /// <summary>
        /// Runs through the grouper callback and each value command's ExtraRefreshAction, so edits
        /// re-read the source data.
        /// </summary>
        public override void ProcessorRefresh()
        {
            foreach (WatchWindowToleranceRowDataContext dataContext in EditToleranceData)
            {
                ((IRefreshable)dataContext.LowLength)?.ProcessorRefresh();
                ((IRefreshable)dataContext.HighLength)?.ProcessorRefresh();
                ((IRefreshable)dataContext.LowAngle)?.ProcessorRefresh();
                ((IRefreshable)dataContext.HighAngle)?.ProcessorRefresh();

                // The value refreshes use null-conditional calls because each row has only a
                // length or an angle in each pair. The toggles are always set, so they are called
                // directly.
                dataContext.ShowLow.ProcessorRefresh();
                dataContext.ShowHigh.ProcessorRefresh();

                // Raised after each row is refreshed, so bound views are told once per row. With
                // no rows it is not raised from here.
                RaisePropertyChanged(nameof(EditToleranceData));
            }

            base.ProcessorRefresh();
        }
    }

    /// <summary>
    /// Binding target for one grid row, filled by SetDataContexts.
    /// </summary>
    public class WatchWindowToleranceRowDataContext
    {
        public string Label { get; set; }
        /// <summary>
        /// Prefers the length value and falls back to the angle value. It is null only when neither
        /// is set.
        /// </summary>
        public IDoubleDisplayValue HighValue { get => HighLength ?? HighAngle; }
        public IDoubleDisplayValue LowValue { get => LowLength ?? LowAngle; }
        public IDoubleDisplayValue? HighLength { get; set; }
        public IDoubleDisplayValue? HighAngle { get; set; }
        public IDoubleDisplayValue? LowLength { get; set; }
        public IDoubleDisplayValue? LowAngle { get; set; }

        public BoolValue ShowLow { get; set; }
        public BoolValue ShowHigh { get; set; }
        public string RowTooltip { get; set; }
    }
}
