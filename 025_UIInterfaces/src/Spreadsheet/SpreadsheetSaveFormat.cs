namespace UI.Interfaces.Spreadsheet;

public enum SpreadsheetSaveFormat
{
    Excel,
    PDF,
    CSV,
    Text,
    Csv,
    Pdf,
    Txt,
    Xlsx = Excel
}
