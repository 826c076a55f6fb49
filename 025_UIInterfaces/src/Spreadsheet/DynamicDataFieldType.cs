namespace UI.Interfaces.Spreadsheet;

public enum DynamicDataFieldType
{
    Data,
    Chart
}
