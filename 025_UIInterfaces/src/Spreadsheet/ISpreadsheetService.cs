using System.IO;

namespace UI.Interfaces.Spreadsheet;

/// <summary>
/// Workbooks pass as object, so callers never touch the spreadsheet library's types.
/// </summary>
public interface ISpreadsheetService
{
    // internals of the workbook are not in this assembly so we can't use the type Workbook
    // ideally, basic windows assembly code should not have to care
    void Write(object workbook, Stream stream);
    object Read(Stream stream);

    /// <summary>
    /// Fills the dynamic cells with current values; await it before writing the workbook.
    /// </summary>
    Task GenerateWithLatestValues(object workbook, DynamicCells dynamicFields);
    object CreateNewWorkbook();
    /// <summary>
    /// Clears the undo history, for example after a workbook is loaded.
    /// </summary>
    void ClearHistory(object workbook);
    void ExportSpreadsheet(object workbook, string path, SpreadsheetSaveFormat spreadsheetSaveFormat);
    /// <summary>
    /// Returns false when the file cannot be imported; the out value is not usable then.
    /// </summary>
    bool TryCreateWorkbookFromXlsxFile(string importFilePath, out object workbookWithImportedXlsx);
}
