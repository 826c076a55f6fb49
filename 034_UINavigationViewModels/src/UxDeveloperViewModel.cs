/*
 * Exports a window view model with default WindowParameters for the developer showroom view,
 * titled "UX Showroom".
 */
using System.Composition;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Dialogs.WarningViews;
using UI.Interfaces.Settings;

namespace UI.Navigation.ViewModels;

[Export(typeof(IUxDeveloperView))]
public class UxDeveloperViewModel() : ViewBoss(new WindowParameters())
    , IUxDeveloperView
{
    public override string Title { get; } = "UX Showroom";
}
