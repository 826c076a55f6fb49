/*
 * Plane import result adding no fields beyond inherited position and rotation.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Import
{
    public class PlaneImportResult : PhysToyImportResultsBase
    {
    }
}
