namespace UI.Interfaces.Reports;

/// <summary>
/// Marks a rich-text field that shows display units, so it is redrawn when the units change.
/// </summary>
public interface IRtbUnitsField
{
}
