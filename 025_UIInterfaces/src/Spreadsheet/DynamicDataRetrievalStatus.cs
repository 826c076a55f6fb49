namespace UI.Interfaces.Spreadsheet;

/// <summary>
/// FieldNotFound means the source object lacks the field, so no value is set.
/// </summary>
public enum DynamicDataRetrievalStatus
{
    Success,
    FieldNotFound,
    IncorrectType,
    NotFound,
    ParamRetrievalFailure,
    // The header fields' name for Success.
    Successful = Success
}
