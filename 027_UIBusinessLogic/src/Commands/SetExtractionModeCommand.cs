/*
 * Command that switches the ExtractionMode of the PointCloudExtractionSettings of the given
 * constructions. Like its sibling commands, it hands the base a read lambda and a write lambda,
 * but it passes null where they pass a localized description.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Chooses spherical or cylindrical extraction in point cloud extraction settings.
    /// </summary>
    public class SetExtractionModeCommand : SetCloudExtractionSettingCommand<PointCloudExtractionSettings, PointCloudExtractionSettings.ExtractionMethods>
    {
        public SetExtractionModeCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, PointCloudExtractionSettings.ExtractionMethods newValue)
            : base(facade, constructions, newValue, s => s.ExtractionMode, (s, v) => s.ExtractionMode = v, null)
        {
        }
    }
}
