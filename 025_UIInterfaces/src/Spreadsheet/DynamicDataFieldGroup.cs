/*
 * Lists the groups a dynamic data field can belong to, from feature and nominal data to statistics
 * and source.
 */
namespace UI.Interfaces.Spreadsheet;

public enum DynamicDataFieldGroup
{
    Feature,
    Nominal,
    Actual,
    ComputedNominal,
    Alignment,
    Dimension,
    Criteria,
    Statistics,
    ProjectSettings,
    General,
    Source
}
