/*
 * Offers the same tooling editor as its base class, but with one more choice in the tooling type
 * list: a new NoneToolingType appended after the base types.
 */
using GARSALIA.Data.Metrology;

using System;
using System.Collections.Generic;

using UI.Interfaces.Data;
using UI.Settings.SettingsModels;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class SetToolingPlayToyToolingDefinitionBindable : ToolingDefinitionBindable
    {
        public SetToolingPlayToyToolingDefinitionBindable(IFacade facade,
            ToolingDefinition toolingDefinition,
            Func<Instrument> instrument)
             : base(facade, toolingDefinition, instrument)
        {
        }

        protected override List<ToolingType> GetToolingTypes()
        {
            List<ToolingType> types = base.GetToolingTypes();
            // It goes last, after the pin, edge, flat and retro probe entries that the base class
            // builds.
            types.Add(new NoneToolingType());
            return types;
        }
    }
}
