/*
 * Adds an instrument to the document and can connect it afterwards. The user action passes the
 * current plugin/instrument pair and the auto-connect setting to AddInstrument. AddInstrument
 * returns early if the plugin is unavailable; otherwise it runs AddInstrumentCommand and waits for
 * the building change queue. It then fetches the new toy's view model to apply connection
 * attributes, publishes InstrumentAddedEvent, and optionally invokes the adornment click.
 * AddInstrumentCommand builds the Instrument with a resolved name and adds it under the building's
 * data node.
 */
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;
using Prism.Events;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    public class AddInstrumentUserAction : UserAction
    {
        public AddInstrumentUserAction(IFacade facade) : base(facade)
        {
        }

        public PluginAndInst PluginAndInstrument { get; set; }

        protected override async Task OnExecute()
        {
            // Connection attributes are passed as null on this path.
            await AddInstrument(Facade,PluginAndInstrument, OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Instance.InstrumentAutoConnect,null);
        }

        public static async Task AddInstrument(IFacade facade, PluginAndInst pluginAndInst, bool connectAfterAdd, ConnectionAttributes connectionAttributes)
        {
            // An unavailable plugin ends the call silently, with no command run and no event
            // published.
            if (!InstrumentPluginManager.IsAvailable(pluginAndInst))
            {
                return;
            }

            AddInstrumentCommand cmd = new(facade, pluginAndInst);

            await cmd.Run();

            // Waiting first lets the building apply the change before the new toy's view model is
            // requested.
            facade.WaitForBuildingChangeQueueToCatchUp();

            // The first cubby created by the command holds the new instrument.
            var instrumentToy = (Instrument)cmd.NewCubbiesCreated.First().Data;

            // The cast assumes the instrument's view model is an InstrumentToyViewModel.
            var instVm = (InstrumentToyViewModel)facade.ViewModelManager.ViewModelForToy(instrumentToy);

            instVm.SetConnectionParametersOnWrapped(connectionAttributes);
            // The instrument ribbon's recent-instruments list listens for this.
            IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<InstrumentAddedEvent>().Publish(instrumentToy);
            if (connectAfterAdd)
            {
                var newCub = cmd.NewCubbiesCreated.First();
                var newvm = facade.ViewModelManager.ViewModelForToy(newCub.GetToy());
                // The connection is started by executing the view model's adornment-click command
                // with a null parameter.
                newvm.OnAdornmentClick.Execute(null);
            }
        }


        public override string MenuTitle => Strings.Add_Instrument;

        public override string IconResource => "BlankControlTemplate";
    }

    public sealed class AddInstrumentCommand : CommandWithToyResult<Instrument>, ICreateFeatureThatMightNeedToBeGrouped
    {
        public override System.Exception CanExecuteException => null;
        /// <summary>
        /// Held after the building add so the log line can read the instrument's name.
        /// </summary>
        private Instrument _addedInst;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("AddInstrumentCommand");

        public PluginAndInst PluginAndInst { get; }

        public string Name { get; }
        public override string Description { get; set; } = UI.Localization.Strings.Add_Instrument;

        public AddInstrumentCommand(IFacade facade, PluginAndInst pluginAndInst, string name = null) : base(facade)
        {
            Name = name;
            PluginAndInst = pluginAndInst;
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            // Without a given name the plugin's instrument name is used; imported instruments have none.
            var name = Name
                ?? (InstrumentPluginManager.IsAvailable(PluginAndInst) ? InstrumentPluginManager.GetInstInfo(PluginAndInst)?.Name : null)
                ?? UI.Localization.Strings.Instrument;
            // The plugin and instrument ids link the toy back to its plugin entry.
            _addedInst = new Instrument { PluginId = PluginAndInst.PluginId, InstId = PluginAndInst.InstId };
            // The instrument goes directly under the building's data node, and the new cubby is
            // recorded for undo.
            AddToUndo(Building.AddInstrument(Building.DataNode, name, _addedInst), cancelToken);
            // Logs the added toy's Name together with the instrument id.
            logger.Info($"Added instrument {_addedInst.Name} ({PluginAndInst.InstId})");
            RequestDirtSweep();
        }

        public UI.Interfaces.Data.GroupNodeName GroupType => UI.Interfaces.Data.GroupNodeName.Instruments;
    }
}
