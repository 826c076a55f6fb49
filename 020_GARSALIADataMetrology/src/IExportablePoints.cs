/*
 * Lets a type hand over its points for export as one ExportedPointsInfo.
 */
namespace GARSALIA.Data.Metrology;

public interface IExportablePoints
{
    ExportedPointsInfo GetDataForExport();
}
