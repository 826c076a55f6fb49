namespace UI.Interfaces.Spreadsheet;

public enum DynamicDataFieldType
{
    Data,
    Chart,
    Double,
    Length,
    None,
    NonLogical,
    Number,
    Text,
    Value
}
