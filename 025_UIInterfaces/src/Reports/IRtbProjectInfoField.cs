namespace UI.Interfaces.Reports;

/// <summary>
/// Marks a rich-text field that shows project information (user, job, part, serial number), so it is redrawn when it changes.
/// </summary>
public interface IRtbProjectInfoField
{
}
