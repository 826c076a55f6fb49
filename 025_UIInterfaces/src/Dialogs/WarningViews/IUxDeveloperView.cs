using UI.Interfaces.UI;

namespace UI.Interfaces.Dialogs.WarningViews;

/// <summary>
/// The developers' showroom window of UI controls (developer options).
/// </summary>
public interface IUxDeveloperView : IViewBoss
{
}
