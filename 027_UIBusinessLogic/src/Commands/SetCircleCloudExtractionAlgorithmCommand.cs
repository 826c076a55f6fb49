/*
 * Specializes the generic cloud extraction command for the circle extraction method: the lambdas
 * read and write DesiredExtractionMethod. Each construction's settings must be
 * CircleCloudExtractionSettings, or the base class's cast fails.
 */
using System.Collections.Generic;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting.Geometry;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Sets the extraction method of circle cloud extraction settings.
    /// </summary>
    public class SetCircleCloudExtractionAlgorithmCommand : SetCloudExtractionSettingCommand<CircleCloudExtractionSettings, CircleExtraction.CircleExtractionMethod>
    {
        public SetCircleCloudExtractionAlgorithmCommand(IFacade facade, IEnumerable<GeometryConstruction> constructions, CircleExtraction.CircleExtractionMethod newValue)
            : base(facade, constructions, newValue, s => s.DesiredExtractionMethod, (s, v) => s.DesiredExtractionMethod = v, null)
        {
        }
    }
}
