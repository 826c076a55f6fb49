/*
 * Command that writes a new RadialBandwith onto the SlotCloudExtractionSettings of the given
 * geometry constructions; the base receives a read lambda, a write lambda and the localized
 * description.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets the radial bandwidth of slot cloud extraction settings.
    /// </summary>
    public class SetSlotRadialBandwidthCloudSettingCommand : SetCloudExtractionSettingCommand<SlotCloudExtractionSettings, double>
    {
        public SetSlotRadialBandwidthCloudSettingCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue)
            : base(facade, constructions, newValue, s => s.RadialBandwith, (s, v) => s.RadialBandwith = v, CommandStrings.Set_Cloud_Extraction_Radial_Bandwidth)
        {
        }
    }
}
