/*
 * Specializes the generic cloud extraction command with lambdas that read and write the Automatic
 * flag directly on the settings interface, and passes no description.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Switches cloud extraction between automatic and advanced settings.
    /// </summary>
    public class SetCloudExtractionAutoModeCommand : SetCloudExtractionSettingCommand<IBaseGeometryConstructionCloudExtractionSettings, bool>
    {
        public SetCloudExtractionAutoModeCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, bool newValue)
            : base(facade, constructions, newValue, s => s.Automatic, (s, v) => s.Automatic = v, null)
        {
        }
    }
}
