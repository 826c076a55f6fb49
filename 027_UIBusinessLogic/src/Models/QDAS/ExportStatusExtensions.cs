/*
 * Maps each failed export status to its localized user message from PropertyStrings.
 */
using System;

using UI.Localization;

// ReSharper disable PossibleMultipleEnumeration

namespace UI.BusinessLogic.Models.QDAS
{
    public static class ExportStatusExtensions
    {
        public static string GetExportErrorMessage(this ExportStatus exportStatus)
        {
            switch (exportStatus)
            {
                // Asking for a message when nothing failed is treated as a caller error and throws
                // instead of returning text.
                case ExportStatus.NoError:
                    throw new InvalidOperationException("Should not be getting error message for NoError!");
                case ExportStatus.CouldNotSaveFile:
                    return PropertyStrings.Could_not_save_file_;
                case ExportStatus.FileAlreadyExists:
                    return PropertyStrings.File_already_exists__Nothing_exported_;
                case ExportStatus.NoCharacteristicsToExport:
                    return PropertyStrings.No_QDAS_Characteristics_To_Export;
                case ExportStatus.ExceptionThrown:
                    return PropertyStrings.Something_very_terrible_happened__We_are_sorry_;
                // Any value outside the listed cases, such as an integer cast to ExportStatus,
                // throws ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException(nameof(exportStatus), exportStatus, null);
            }
        }
    }
}
