/*
 * Command that writes a new DepthBandwith onto the SlotCloudExtractionSettings of the given
 * constructions; the base receives a read lambda, a write lambda and the localized description.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets the depth bandwidth of slot cloud extraction settings.
    /// </summary>
    public class SetSlotDepthBandwidthCloudSettingsCommand : SetCloudExtractionSettingCommand<SlotCloudExtractionSettings, double>
    {
        public SetSlotDepthBandwidthCloudSettingsCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue)
            : base(facade, constructions, newValue, s => s.DepthBandwith, (s, v) => s.DepthBandwith = v, CommandStrings.Set_Cloud_Extraction_Depth_Bandwidth)
        {
        }
    }
}
