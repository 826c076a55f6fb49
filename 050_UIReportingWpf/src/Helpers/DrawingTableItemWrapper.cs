/*
 * Wraps a drawing table view model in a drawing item wrapper and, unless disabled, ties its data
 * refresh registration to the wrapper's load and unload.
 */
using UI.BusinessLogic.ViewModels.Toys.Drawings;

namespace UI.Reporting.Wpf.Helpers;

public class DrawingTableItemWrapper : DrawingItemWrapper
{
    public DrawingTableItemWrapper(DrawingTableToyViewModel toyVm, AdornerType adornerType = AdornerType.ResizeAndRotate, bool scale = false, bool registerForDataRefresh = true) : base(toyVm, adornerType, scale)
    {
        if (registerForDataRefresh)
        {
            Loaded += (_, _) => toyVm.RegisterForDataRefresh();
            Unloaded += (_, _) => toyVm.UnregisterForDataRefresh();
        }
    }
}
