using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets the end trim depth of cylinder cloud extraction settings.
    /// </summary>
    public class SetLinearOffsetForCylinderCloudSettingsCommand : SetCloudExtractionSettingCommand<CylinderCloudExtractionSettings, double>
    {
        /// <summary>
        /// The getter and setter address LinearOffset. The cast in the base class requires cylinder
        /// cloud extraction settings on every construction.
        /// </summary>
        public SetLinearOffsetForCylinderCloudSettingsCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue)
            : base(facade, constructions, newValue, s => s.LinearOffset, (s, v) => s.LinearOffset = v, CommandStrings.Set_Cloud_Extraction_Linear_Offset)
        {
        }
    }
}
