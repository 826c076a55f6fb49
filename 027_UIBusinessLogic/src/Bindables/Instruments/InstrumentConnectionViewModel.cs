/*
 * Drives a dialog for editing an instrument's connection attributes. The constructor wraps each
 * model parameter in a view-model wrapper: selectable parameters get an undoable selection
 * command, and the rest are built by GetConnectionParameterWrapper according to their runtime
 * type. Every edit runs as a command through Facade, and OperationGrouper captures those commands
 * so that Save can accept them and Cancel can roll them back. A background task fills
 * DiscoverableIps, and picking one of those entries writes its address through the same command
 * path. ProcessorRefresh passes down to every wrapper and re-raises the properties that depend on
 * the attributes.
 */
using GARSALIA.Instruments;
using GARSALIA.Instruments.PluginSupport;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GarsaliaLog = GARSALIA.Logging.LogItFactory;
using GarsaliaLogger = GARSALIA.Logging.ILogIt;
using Str = UI.Localization.Strings;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class InstrumentConnectionViewModel : ViewBoss
    {
        /// <summary>
        /// Starts empty and is filled once, on the dispatcher, by GetDiscoverableIPs, so the picker
        /// shows nothing until discovery ends, and stays empty when auto-detect is unsupported.
        /// </summary>
        public ObservableCollection<ConnectionAttributesWrapper> DiscoverableIps { get; } = new();
        
        /// <summary>
        /// forExistingInstrument decides whether Save wraps the captured edits into one named
        /// operation or accepts them with no wrapping.
        /// </summary>
        public InstrumentConnectionViewModel(ConnectionAttributes connectionAttributes, PluginAndInst pluginAndInst, bool forExistingInstrument)
            : base(new WindowParameters(null, true, null, true, true), null, true, true, true, true, null)
        {
            ConnectionAttributes = connectionAttributes;
            InstrumentInfo = InstrumentPluginManager.GetInstInfo(pluginAndInst);
            InstImage = AddInstrumentViewModel.GetInstrumentImageFromBytes(InstrumentInfo.Image);
            PluginAndInst = pluginAndInst;
            ForExistingInstrument = forExistingInstrument;
            // Capture starts before any wrapper exists, so every command the wrappers later run
            // through Facade is recorded for the grouped accept or cancel.
            OperationGrouper = OperationGrouper.CaptureAllCommands(Facade, ProcessorRefresh);
            var listOfSelectableParameters = connectionAttributes.Parameters.OfType<SelectableConnectionParameter>().ToList();
            // Each selectable parameter's wrapper receives a factory, and the lambda below builds
            // a fresh undoable command each time the user toggles that parameter.
            _selectableConnectionParamWrappers = listOfSelectableParameters.Select(
                s => GetConnectionParamterWrapper(Facade, s,
                    param =>
                    {
                        var cmd = new GenericCommand(Facade);
                        // The previous selection is read when the command is built, which is at
                        // toggle time, so Undo restores the selection that was active just before
                        // this change: with A selected, picking B captures A, Do selects B, and
                        // Undo selects A again.
                        var currentSelected = ConnectionAttributes.Selected;
                        cmd.OnDo = async () =>
                        {
                            ConnectionAttributes.SetSelected(param);
                            ProcessorRefresh();
                        };
                        cmd.OnUndo = async () =>
                        {
                            ConnectionAttributes.SetSelected(currentSelected);
                            ProcessorRefresh();
                        };
                        return cmd;
                    })).ToList();
            // Selectable parameters are excluded here because they are wrapped above; each of them
            // wraps its own inner parameter lazily.
            _connectionParamWrappers = connectionAttributes.Parameters.Where(p => p is not SelectableConnectionParameter)
                .Select(p => GetConnectionParameterWrapper(Facade, p)).ToList();
            // Fire-and-forget, so the constructor returns without waiting for discovery.
            Task.Run(GetDiscoverableIPs);
        }

        /// <summary>
        /// Builds the whole list off the UI thread, then hands it over in one dispatcher call so
        /// the observable collection is only changed on the UI thread.
        /// </summary>
        private void GetDiscoverableIPs()
        {
            if (!SupportsAutoDetect)
                return;

            var connParams = new List<ConnectionAttributesWrapper>();
            foreach (var param in InstrumentPluginManager.GetDiscoverableConnectionParameters(PluginAndInst))
            {
                // Each discovered attribute set is paired with this plugin's InstInfo so that its
                // display Name shows the instrument name.
                var discoverable = new ConnectionAttributesWrapper(InstrumentPluginManager.GetInstInfo(PluginAndInst), param);
                connParams.Add(discoverable);
            }

            Dispatcher.BeginInvoke(() =>
            {
                DiscoverableIps.AddRange(connParams);
                RaisePropertyChanged(nameof(DiscoverableIps));
            });
        }

        /// <summary>
        /// Gets whether the connection parameters can be discovered automatically.
        /// </summary>
        public bool SupportsAutoDetect
        {
            get
            {
                // Discovery is offered only when the attributes both have connection parameters
                // and allow discovery.
                return ConnectionAttributes.HasConnectionParameters && ConnectionAttributes.CanDiscoverParameters;
            }
        }

        /// <summary>
        /// async void, so the SelectedDiscoverableIp setter does not wait for it. The target is the
        /// first standalone IP parameter, or else the inner IP wrapper of the first selectable
        /// whose check box is set. If the selected option is not an IP parameter, the as-cast gives
        /// null and nothing is written.
        /// </summary>
        private async void RunCommand(string newIp)
        {
            var param = ConnectionParamWrappers.OfType<IPConnectionParameterWrapper>().FirstOrDefault() ??
                        SelectableConnectionParamWrappers.Where(scpw => scpw.Selected.BuildingValue)
                            .Select(
                                vm => vm.ConnectionParameterWrapper as IPConnectionParameterWrapper)
                            .FirstOrDefault();
            if (param == null)
                return;
            // Running the command through Facade lets OperationGrouper capture it, so a picked
            // address is rolled back on Cancel just like a typed one.
            await param!.SetIpAddressCmd(newIp).Run();
        }

        private readonly List<ConnectionParameterWrapper> _connectionParamWrappers;
        private readonly List<SelectableConnectionParameterWrapper> _selectableConnectionParamWrappers;

        private BoolValue _simulate;
        private BoolValue _compensateLevel;
        private ButtonValue _save;

        public ConnectionAttributes ConnectionAttributes { get; }
        public PluginAndInst PluginAndInst { get; }
        public BitmapImage InstImage { get; }
        public InstInfo InstrumentInfo { get; }
        private OperationGrouper OperationGrouper { get; }
        private bool ForExistingInstrument { get; }

        /// <summary>
        /// While the simulator is on, the real connection parameters are disabled.
        /// </summary>
        public bool IsConnectionParametersEnabled => !ConnectionAttributes.RunSimulator;

        public ConnectionAttributesWrapper SelectedDiscoverableIp
        {
            // No selection is stored: the getter matches the current IP value against each
            // discovered entry and returns null when none matches. ProcessorRefresh re-raises this
            // property so the match follows later edits.
            get => DiscoverableIps.FirstOrDefault(d =>
                d.ConnectionParams.IpConnectionParameter.Value == ((StringConnectionParameter)ConnectionAttributes.IpConnectionParameter)?.Value);
            set
            {
                // A null value, for example when the list is cleared, is ignored so the current IP
                // is left unchanged.
                if (value != null)
                    RunCommand(value.Address);
            }
        }

        /// <summary>
        /// Shown only when the attributes offer a simulator. The command takes
        /// _simulate.BuildingValue, the value the user just entered, and writes it to RunSimulator.
        /// </summary>
        [Refreshable]
        public BoolValue Simulate => _simulate ??= new BoolValue(() => PropertyStrings.Simulate)
        {
            VisibilityCheck = () => ConnectionAttributes?.HasSimulator ?? false,
            DataSource = () => ConnectionAttributes?.RunSimulator,
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, ConnectionAttributes, nameof(ConnectionAttributes.RunSimulator), _simulate.BuildingValue)
        };
        /// <summary>
        /// Same pattern as Simulate, applied to UseLevelComp and gated by HasLevelComp.
        /// </summary>
        [Refreshable]
        public BoolValue CompensateLevel => _compensateLevel ??= new BoolValue(() => PropertyStrings.Level_Compensator)
        {
            DataSource = () => ConnectionAttributes?.UseLevelComp,
            VisibilityCheck = () => ConnectionAttributes?.HasLevelComp ?? false,
            OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, ConnectionAttributes, nameof(ConnectionAttributes.UseLevelComp), _compensateLevel.BuildingValue)
        };
        /// <summary>
        /// The accept runs on a task so the click handler returns at once; the null result means
        /// the click itself runs no command. OK is enabled when every parameter is valid or the
        /// simulator is on, so an invalid IP still allows OK while simulating.
        /// </summary>
        [Refreshable]
        public ButtonValue Save => _save ??= new ButtonValue(() => Str.OK, () => Str.OK)
        {
            OnUserClicked = () =>
            {
                _ = Task.Run(async () =>
                {
                    // The operation label is the same string as Title.
                    if (ForExistingInstrument)
                        await OperationGrouper.Accept(AcceptAction.WrapCommands(PropertyStrings.Configure_Instrument_Connection));
                    else
                        await OperationGrouper.Accept(AcceptAction.DoNothing);

                    // Closes only after the accept has completed.
                    ForceClose();
                    
                });
                return null;
            },
            VisibilityCheck = () => true,
            EnabledCheck = () => ConnectionAttributes.Parameters.All(c => c.IsValid()) || ConnectionAttributes.RunSimulator,

        };

        /// <summary>
        /// Set only in OnUserCanceled, so the code that opened the dialog can read the outcome
        /// after it closes.
        /// </summary>
        public bool Canceled { get; set; }

        /// <summary>
        /// A new DelegateCommand is created on each read of the property.
        /// </summary>
        public ICommand Cancel
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    OnUserCanceled();
                    ForceClose();
                });
            }
        }

        public override void OnUserCanceled()
        {
            // Blocks until CancelChanges finishes, so the parameters are rolled back before
            // Canceled is set and the base cancel runs.
            Task.Run(() => OperationGrouper.CancelChanges()).Wait();

            Canceled = true;
            base.OnUserCanceled();
        }

        public override string Title => PropertyStrings.Configure_Instrument_Connection;
        /// <summary>
        /// The setSelection function is called on every user toggle and must return the command to
        /// run.
        /// </summary>
        public static SelectableConnectionParameterWrapper GetConnectionParamterWrapper(IFacade facade, SelectableConnectionParameter selectableConnParam, Func<SelectableConnectionParameter, ICommandBase> setSelection)
        {
            return new SelectableConnectionParameterWrapper(facade, selectableConnParam, setSelection);
        }

        public static ConnectionParameterWrapper GetConnectionParameterWrapper(IFacade facade, ConnectionParameter connParam)
        {
            // The first matching case wins, so if any of these types derives from another, the
            // derived case must stay above it. Any unmatched type gets the base wrapper, which
            // offers only a Label.
            switch (connParam)
            {
                case StringCollectionConnectionParameter collectionConnectionParameter:
                    return new CollectionLabeledValuesConnectionParameterWrapper(facade, collectionConnectionParameter);

                case IpConnectionParameter ipConnectionParameter:
                    return new IPConnectionParameterWrapper(facade, ipConnectionParameter);

                case IntConnectionParameter intConnectionParameter:
                    return new IntConnectionParameterWrapper(facade, intConnectionParameter);

                case StringConnectionParameter stringConnectionParameter:
                    return new StringConnectionParameterWrapper(facade, stringConnectionParameter);
            }

            return new ConnectionParameterWrapper(facade, connParam);
        }

        public List<ConnectionParameterWrapper> ConnectionParamWrappers => _connectionParamWrappers;

        public List<SelectableConnectionParameterWrapper> SelectableConnectionParamWrappers => _selectableConnectionParamWrappers;

        /// <summary>
        /// Raising Save re-evaluates its EnabledCheck, and raising SelectedDiscoverableIp re-runs
        /// the address match.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            ConnectionParamWrappers.ForEach(c => c.ProcessorRefresh());
            SelectableConnectionParamWrappers.ForEach(c => c.ProcessorRefresh());
            RaisePropertyChanged(nameof(SelectedDiscoverableIp));
            RaisePropertyChanged(nameof(Save));
            RaisePropertyChanged(nameof(IsConnectionParametersEnabled));
        }
    }



    /// <summary>
    /// One discovered candidate. ToString shows "address - name", or just the address when the
    /// translated name is blank.
    /// </summary>
    public class ConnectionAttributesWrapper
    {
        public ConnectionAttributesWrapper(InstInfo instInfo, ConnectionAttributes connectionAttributes)
        {
            ConnectionParams = connectionAttributes;
            InstInfo = instInfo;
        }

        public ConnectionAttributes ConnectionParams { get; }
        public string Name => InstInfo.Name.Translate();

        public InstInfo InstInfo { get; }
        /// <summary>
        /// Reads only the first parameter and gives null if it is not an IpConnectionParameter.
        /// </summary>
        public string Address => (ConnectionParams.Parameters[0] as IpConnectionParameter)?.Value;
        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(Name))
                return Address + " - " + Name;
            return Address;
        }
    }

    /// <summary>
    /// Base for all parameter wrappers; holds the facade used to run edit commands and the model
    /// parameter. Label is translated on every read.
    /// </summary>
    public class ConnectionParameterWrapper : RefreshableVmBase
    {
        protected readonly IFacade _facade;
        protected readonly ConnectionParameter _connectionParameter;
        public string Label => _connectionParameter.Label.Translate();

        public ConnectionParameterWrapper(IFacade facade, ConnectionParameter connectionParameter)
        {
            _facade = facade;
            _connectionParameter = connectionParameter;
        }
    }

    /// <summary>
    /// Values is built on first read. Its options and current selection are read live from the
    /// parameter, and a user change writes CurrentSelection through a facade command.
    /// </summary>
    public class CollectionLabeledValuesConnectionParameterWrapper: ConnectionParameterWrapper
    {
        private SelectableValue<string> _values;
        public CollectionLabeledValuesConnectionParameterWrapper(IFacade facade, StringCollectionConnectionParameter connectionParameter) : base(facade, connectionParameter)
        {
        }

        private StringCollectionConnectionParameter _parameter => (StringCollectionConnectionParameter)_connectionParameter;

        public SelectableValue<string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new SelectableValue<string>(false, () => _parameter.Options, () => _parameter.CurrentSelection, () => _parameter.Label)
                    {
                        OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, _parameter, nameof(StringCollectionConnectionParameter.CurrentSelection), _values.BuildingValue)
                    };
                }
                return _values;
            }
        }
    }


    /// <summary>
    /// Edits the IP value and tracks whether the address can be connected to. The constructor calls
    /// ProcessorRefresh to start a check on the initial value.
    /// </summary>
    public class IPConnectionParameterWrapper : ConnectionParameterWrapper
    {
        private TextValue _value;
        private bool _ipConnectable;
        public IPConnectionParameterWrapper(IFacade facade, IpConnectionParameter connectionParameter) : base(facade, connectionParameter)
        {
            ProcessorRefresh();
        }

        [Refreshable]
        public TextValue Value
        {
            get
            {
                if (_value == null)
                {
                    _value = new TextValue(() => _facade,
                        () => Label)
                    {
                        DataSource = () => Connection.Value,
                        OnUserChanged = () => SetIpAddressCmd(_value.BuildingValue),
                        ValidChange = val =>
                        {
                             // Each validation also starts a connectivity check that is not
                             // awaited; its result arrives later in IpConnectable. The return
                             // value is a message when the syntax check fails, and null otherwise.
                             _ = CheckIfConnectable(val);
                            return IpConnectionParameter.ValidCheck(val) == false ? PropertyStrings.Not_valid_IP_address : null;
                        }
                    };
                }
                return _value;
            }
        }

        /// <summary>
        /// Shared by OnUserChanged and by the view model's discovered-address path, so both go
        /// through Facade.
        /// </summary>
        public ICommandBase SetIpAddressCmd(string newIP) => new SetPropertyOrFieldCommand(_facade, _connectionParameter, nameof(IpConnectionParameter.Value), newIP);
        public bool IpConnectable
        {
            get => _ipConnectable;
            set
            {
                // Raises no change notification when the value is unchanged.
                if (value == _ipConnectable)
                    return;
                _ipConnectable = value;
                RaisePropertyChanged(nameof(IpConnectable));
            }
        }

        public IpConnectionParameter Connection => ((IpConnectionParameter)_connectionParameter);

        public async Task CheckIfConnectable(string ip)
        {
            // Checks the given string, which during validation is the text being typed rather than
            // the stored value.
            IpConnectable = await Connection.IsCurrentConnectable(ip);
        }

        /// <summary>
        /// async void: the base refresh runs at once, and IpConnectable updates only when the check
        /// completes.
        /// </summary>
        public override async void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            await CheckIfConnectable(Connection.Value);
        }
    }

    /// <summary>
    /// An integer parameter shown as a stepper limited to 1 to 100.
    /// </summary>
    public class IntConnectionParameterWrapper : ConnectionParameterWrapper
    {
        private IntIterator _value;

        private IntConnectionParameter _param => _connectionParameter as IntConnectionParameter;

        public IntConnectionParameterWrapper(IFacade facade, IntConnectionParameter connectionParameter) : base(facade, connectionParameter)
        {

        }
        [Refreshable]
        public IntIterator Value
        {
            get
            {
                if (_value == null)
                {
                    var intValue = new IntValue(() => _facade, () => Label)
                    {
                        DataSource = () => _param.Value,
                        CommandWhenChanged = value => new SetPropertyOrFieldCommand(_facade, _connectionParameter, nameof(IntConnectionParameter.Value), value),
                        MinValue = 1,
                        MaxValue = 100
                    };
                    // The iterator callback assigns _param.Value directly and refreshes; unlike
                    // CommandWhenChanged, this path does not build a facade command.
                    _value = new IntIterator(() => _facade, intValue, value =>
                    {
                        _param.Value = value;
                        ProcessorRefresh();
                    });
                }
                return _value;
            }
        }
    }

    public class StringConnectionParameterWrapper : ConnectionParameterWrapper
    {
        private TextValue _value;

        private StringConnectionParameter _param => _connectionParameter as StringConnectionParameter;

        public StringConnectionParameterWrapper(IFacade facade, StringConnectionParameter connectionParameter) : base(facade, connectionParameter)
        {

        }
        [Refreshable]
        public TextValue Value
        {
            get
            {
                if (_value == null)
                {
                    _value = new TextValue(() => _facade, () => Label)
                    {
                        DataSource = () => _param.Value,
                        OnUserChanged = () => new SetPropertyOrFieldCommand(_facade, _connectionParameter, nameof(StringConnectionParameter.Value), _value.BuildingValue),
                        ValidChange = val =>
                        {
                            if (_connectionParameter.IsValid())
                                return null;
                            // The message is formatted with the translated label.
                            return string.Format(UI.Localization.PropertyStrings.Not_a_valid__0__address, Label);
                        }
                    };
                }
                return _value;
            }
        }
    }

    /// <summary>
    /// One option of a mutually exclusive choice. The base receives the inner ConnectionParameter,
    /// so Label is that parameter's label.
    /// </summary>
    public class SelectableConnectionParameterWrapper : ConnectionParameterWrapper
    {
        private readonly SelectableConnectionParameter _selectable;
        private readonly Func<SelectableConnectionParameter, ICommandBase> _setSelection;
        private BoolValue _selected;
        private ConnectionParameterWrapper _connectionParameterWrapper;

        public SelectableConnectionParameterWrapper(IFacade facade, SelectableConnectionParameter selectable, Func<SelectableConnectionParameter, ICommandBase> setSelection) : base(facade, selectable.ConnectionParameter)
        {
            _selectable = selectable;
            _setSelection = setSelection;
        }

        [Refreshable]
        public BoolValue Selected
        {
            get
            {
                if (_selected == null)
                {
                    _selected = new BoolValue(() => Label)
                    {
                        DataSource = () => _selectable.Selected,
                        OnUserChanged = () => _setSelection(_selectable)
                    };
                }
                return _selected;
            }
        }

        [Refreshable]
        public ConnectionParameterWrapper ConnectionParameterWrapper
        {
            get
            {
                // Built lazily with the same type-based factory the view model uses for standalone
                // parameters.
                return _connectionParameterWrapper ??= InstrumentConnectionViewModel.GetConnectionParameterWrapper(_facade, _connectionParameter);
            }
        }
    }
}
