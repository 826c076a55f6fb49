namespace UI.Interfaces.UI;

/// <summary>
/// The developer options dialog.
/// </summary>
public interface IDeveloperEntityViewModel : IViewBoss
{
}
