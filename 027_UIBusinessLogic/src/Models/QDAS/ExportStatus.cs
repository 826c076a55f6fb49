/*
 * NoError and Success share zero, so either name reports a clean export.
 */
namespace UI.BusinessLogic.Models.QDAS;

public enum ExportStatus
{
    NoError,
    CouldNotSaveFile,
    FileAlreadyExists,
    NoCharacteristicsToExport,
    ExceptionThrown,
    Success = NoError
}
