/*
 * Command that writes a new DepthOffset onto the SlotCloudExtractionSettings of the given geometry
 * constructions; the base receives a read lambda, a write lambda and the localized description.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets the depth offset of slot cloud extraction settings.
    /// </summary>
    public class SetSlotDepthOffsetCloudSettingsCommand : SetCloudExtractionSettingCommand<SlotCloudExtractionSettings, double>
    {
        public SetSlotDepthOffsetCloudSettingsCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue)
            : base(facade, constructions, newValue, s => s.DepthOffset, (s, v) => s.DepthOffset = v, CommandStrings.Set_Cloud_Extraction_Depth_Offset)
        {
        }
    }
}
