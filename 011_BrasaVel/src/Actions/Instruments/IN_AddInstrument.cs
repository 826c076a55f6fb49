/*
 * Exposes adding an instrument to scripts. Script inputs become an AddInstrumentCommand that the
 * base class runs, after which HarvestResults wraps the created instrument and can connect it. In
 * the other direction, OnSetThisFromCommand refills the inputs from an existing command by looking
 * up the instrument's display name through the plugin manager. With AddNew false, building the
 * command first scans the instruments already under the current building and yields no command
 * when one has the same type name. Helper supplies the known instrument type names to
 * autocompletion for InstrumentName.
 */
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using BrasaVel.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments.PluginSupport;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using System.Linq;

namespace BrasaVel.Actions.Instruments
{
    [ExposeToScripting(Description = "Add an Instrument.")]
    [Category("Instruments")]
    public class IN_AddInstrument : ScriptingCommandWithFacade<AddInstrumentCommand>
    {
        public IN_AddInstrument()
        {
        }

        /// <summary>
        /// customName stays null unless given and is passed on as the instance name. addNew
        /// defaults to true, matching the property initializer.
        /// </summary>
        public IN_AddInstrument(string instrumentName, string customName = null, bool automaticallyConnect = false, bool addNew = true)
        {
            InstrumentName = instrumentName;
            Name = customName;
            AutomaticallyConnect = automaticallyConnect;
            AddNew = addNew;
        }
        
        [Input("Instrument name.", 0, true)]
        public string InstrumentName { get; set; }        
        
        [Input("Custom name for the instrument.", 1, false, "None")]
        public string Name { get; set; }
        
        [Input("Automatically connect to added instrument", 2, false, "False")]
        public bool AutomaticallyConnect { get; set; }
        
        [Input("If true, adds instrument type even if it already exists.  If false, do not add a new instance of instrument.", 3, false, "True")]
        public bool AddNew { get; set; } = true;

        protected override void OnSetThisFromCommand(AddInstrumentCommand cmd)
        {
            // InstrumentName ends up null, rather than failing, when the command's plugin entry is
            // not available.
            InstInfo instInfo = null;
            if (InstrumentPluginManager.IsAvailable(cmd.PluginAndInst))
            {
                instInfo = InstrumentPluginManager.GetInstInfo(cmd.PluginAndInst);
            }

            InstrumentName = instInfo?.Name;

            Name = cmd.Name;
        }

        protected override AddInstrumentCommand OnGetCommandFromThis()
        {
            if (!AddNew)
            {
                // Matching uses the type name from InstInfo, not the custom Name. So with AddNew
                // false, a second instrument of the same type is refused even under a different
                // custom name. Instruments whose plugin is not available are skipped.
                var instruments = CurrentBuilding.DataNode.GetDescendentToysOfType<Instrument>();
                foreach(Instrument instrument in instruments)
                {
                    PluginAndInst pluginAndInst = new PluginAndInst(instrument.PluginId, instrument.InstId);

                    if (InstrumentPluginManager.IsAvailable(pluginAndInst))
                    {
                        InstInfo instrumentInfo = InstrumentPluginManager.GetInstInfo(pluginAndInst);
                        if (instrumentInfo.Name == InstrumentName)
                        {
                            // No command is produced here, and HarvestResults returns early
                            // whenever _command or its NewToy is null, leaving NewInstrument
                            // unset.
                            return null;
                        }
                    }
                }
            }


            // The name is resolved to a plugin/instrument pair first, so an unknown name fails
            // with a script error instead of producing a command.
            PluginAndInst addInstrumentEntry = InstrumentPluginManager.GetPluginAndInstForInstrumentName(InstrumentName);
            if (!InstrumentPluginManager.IsAvailable(addInstrumentEntry))
                throw new ScriptCommandException($@"Instrument Id ""{InstrumentName}"" not found.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            return new AddInstrumentCommand(CurrentFacade, addInstrumentEntry, Name);
        }
        
        protected override void HarvestResults()
        {
            // Waits for pending changes before NewToy is read from the command.
            WaitForChanges();
            
            Instrument newInstrument = _command?.NewToy;
            if (newInstrument == null) return;
            
            NewInstrument = newInstrument.Wrap(CurrentFacade) as IN_Instrument;
            
            // Connecting is a separate ConnectInstrumentCommand on the same facade. It runs
            // synchronously after the new instrument has been wrapped.
            if (AutomaticallyConnect)
            {
                ConnectInstrumentCommand connCmd = new ConnectInstrumentCommand(_command.Facade, new() { newInstrument });
                RunSync(connCmd);
            }
        }
        
        [Output("New Instrument added.  'None' if instrument was not added because it already exists and AddNew is False.")]
        public IN_Instrument NewInstrument { get; private set; }
        
        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            // Only InstrumentName gets suggestions: each InstInfo contributes its Name as the
            // value and its Description as the detail. Other properties get null.
            if (propertyName == nameof(InstrumentName))
            {   
                AutoCompleteItem instrumentNameItems = new AutoCompleteItem(typeof(string));
                instrumentNameItems.AddRange(InstrumentPluginManager.GetAllInstInfos().Select(i => new ValueDetail() { Value = i.Name, Description = i.Description }));
                
                AutoCompleteItems res = new AutoCompleteItems();
                res.Add(instrumentNameItems);
                
                return res;
            }
            
            return null;
        }
    }
}
