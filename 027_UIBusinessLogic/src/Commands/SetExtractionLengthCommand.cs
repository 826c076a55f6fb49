/*
 * Command that writes a new cylindrical extraction length onto the PointCloudExtractionSettings of
 * the given geometry constructions; the shared base does the work, using a lambda that reads
 * ExtractionLength, one that writes it, and the localized description.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets the cylindrical extraction length of point cloud extraction settings.
    /// </summary>
    public class SetExtractionLengthCommand : SetCloudExtractionSettingCommand<PointCloudExtractionSettings, double>
    {
        public SetExtractionLengthCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, double newValue)
            : base(facade, constructions, newValue, s => s.ExtractionLength, (s, v) => s.ExtractionLength = v, CommandStrings.Set_Cloud_Extraction_Length)
        {
        }
    }
}
