/*
 * Wraps a drawing item view model as a canvas item whose adorner allows resizing only.
 */
using UI.BusinessLogic.ViewModels.Toys.Drawings;

namespace UI.Reporting.Wpf.Helpers
{
    public class ContentRegionWrapper : DrawingItemWrapper
    {
        public ContentRegionWrapper(DrawingItemBaseToyViewModel toyVm)
            : base(toyVm, AdornerType.ResizeOnly, false)
        {
        }
    }
}
