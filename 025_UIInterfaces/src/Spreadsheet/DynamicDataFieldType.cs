namespace UI.Interfaces.Spreadsheet;

public enum DynamicDataFieldType
{
    Data,
    Chart,
    // The [DynamicDataField] attributes' names: value fields read as Data, the fit-detail charts
    // (Text, NonLogical) as Chart.
    Double = Data,
    Length = Data,
    None = Data,
    NonLogical = Chart,
    Number = Data,
    Text = Chart,
    Value = Data
}
