namespace UI.Interfaces.Spreadsheet;

public enum SpreadsheetSaveFormat
{
    Excel,
    PDF,
    CSV,
    Text,
    Txt,
    Xlsx = Excel,
    Pdf = PDF,
    Csv = CSV
}
