using UI.Interfaces.Data;

namespace UI.Interfaces;

/// <summary>
/// Panel getters passed to display factories, so tolerance edits refresh the panel they are shown in.
/// </summary>
public static class MultiPanelExtensions
{
    public static IMultiPanel GetPropertyPanel(this IFacade facade) => facade.PropertyPanelViewModel;

    public static IMultiPanel GetCriteriaPanel(this IFacade facade) => facade.CriteriaPanelViewModel;
}
