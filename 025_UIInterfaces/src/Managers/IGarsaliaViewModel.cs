namespace UI.Interfaces.Managers;

/// <summary>
/// Marks a view model that can be shown in a workspace pane.
/// </summary>
public interface IGarsaliaViewModel
{
}
