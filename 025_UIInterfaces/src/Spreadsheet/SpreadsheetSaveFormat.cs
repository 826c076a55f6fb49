/*
 * Spreadsheet save formats; the later names are aliases, so Xlsx equals Excel and Txt equals Text.
 */
namespace UI.Interfaces.Spreadsheet;

public enum SpreadsheetSaveFormat
{
    Excel,
    PDF,
    CSV,
    Text,
    Xlsx = Excel,
    Pdf = PDF,
    Csv = CSV,
    Txt = Text
}
