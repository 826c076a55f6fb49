/*
 * Command that writes a new ExtractionRadius onto the PointCloudExtractionSettings of the given
 * geometry constructions; the shared base receives a lambda reading the radius, one writing it,
 * and the localized description.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets the extraction radius of point cloud extraction settings.
    /// </summary>
    public class SetExtractionRadiusCommand : SetCloudExtractionSettingCommand<PointCloudExtractionSettings, double>
    {
        public SetExtractionRadiusCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue)
            : base(facade, constructions, newValue, s => s.ExtractionRadius, (s, v) => s.ExtractionRadius = v, CommandStrings.Set_Cloud_Extraction_Radius)
        {
        }
    }
}
