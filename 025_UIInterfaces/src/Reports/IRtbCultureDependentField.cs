namespace UI.Interfaces.Reports;

/// <summary>
/// Marks a rich-text field whose text depends on the culture (dates, times), so it is redrawn when the culture changes.
/// </summary>
public interface IRtbCultureDependentField
{
}
