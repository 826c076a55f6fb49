/*
 * Lets the user make the selected instrument the default plugin/instrument pair stored in the app
 * settings. The menu entry is offered only for a single selected item whose plugin id or
 * instrument id differs from the stored default. Running it writes that pair to the settings
 * profile.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Instruments.PluginSupport;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    public class SetDefaultInstrumentUserAction : UserAction
    {
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> _, List<Toy> toys)
        {
            // Any selection other than exactly one cubby adds no entry.
            if (cubbyVMs.Count != 1) return;

            // The cast requires the first toy to be an Instrument; any other type throws
            // InvalidCastException.
            Instrument instrument = (Instrument)toys[0];

            string instId = instrument.InstId;
            var pluginId = instrument.PluginId;

            // Either id differing is enough, so the instrument that is already the default gets no
            // entry.
            if (pluginId != OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Instance.DefaultPluginAndInst.PluginId ||
               instId != OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Instance.DefaultPluginAndInst.InstId)
            {
                actionList.Add(new SetDefaultInstrumentUserAction(facade) { PluginAndInstrument = new PluginAndInst(pluginId, instId) });
            }
        }

        public SetDefaultInstrumentUserAction(IFacade facade) : base(facade)
        {
        }

        public PluginAndInst PluginAndInstrument { get; set; }

        protected override async Task OnExecute()
        {
            // Replaces the whole stored default pair in one assignment.
            OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Instance.DefaultPluginAndInst = PluginAndInstrument;
        }

        public override string MenuTitle => CommandStrings.Set_as_Default_Instrument;
        public override string IconResource => "BlankControlTemplate";

        /// <summary>
        /// The action is also available in the SPC sample context.
        /// </summary>
        protected override bool IsSupportedInSpcSampleContext => true;
    }
}
