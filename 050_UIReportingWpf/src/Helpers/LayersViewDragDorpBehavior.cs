/*
 * Lets users reorder drawing items in a layers list box by dragging, with drags blocked while the
 * drawing or any dragged item is locked by the user. Drops are accepted only within the same
 * control, where the dropped toys are moved to the insert index through a command. The indicator
 * provider keeps the last created drop line so CanDrop can show or hide it.
 */
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.DragDrop.Behaviors;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Reporting.Wpf.ViewModels;

namespace UI.Reporting.Wpf.Helpers;

internal class LayersViewDragDropBehavior : ListBoxDragDropBehavior
{
    private readonly DrawingViewModel DrawingVm;
    private readonly LayersViewDropIndicatorProvider DropIndicatorProvider;

    public LayersViewDragDropBehavior(DrawingViewModel vm, LayersViewDropIndicatorProvider indicator)
    {
        DrawingVm = vm;
        DropIndicatorProvider = indicator;
    }

    public override bool CanStartDrag(DragDropState state)
    {
        if (DrawingVm.ViewModel.LockedByUser)
            return false;

        // Items of other types are ignored, and a null state or item list leaves the decision to
        // the base class.
        var draggedVms = state?.DraggedItems?.OfType<DrawingItemBaseToyViewModel>();
        if (draggedVms?.Any(vm => vm.LockedByUser) == true)
            return false;

        return base.CanStartDrag(state);
    }

    public override bool CanDrop(DragDropState state)
    {
        if (state.IsSameControl)
        {
            DropIndicatorProvider.CurrentDropVisual.Visibility = Visibility.Visible;
            return true;
        }

        DropIndicatorProvider.CurrentDropVisual.Visibility = Visibility.Hidden;
        return false;
    }

    public override void Drop(DragDropState state)
    {
        if (state is null || !state.IsSameControl)
            return;

        var insertIndex = state.InsertIndex;
        var items = state.DraggedItems?.OfType<DrawingItemBaseToyViewModel>()
            .Select(v => v.Toy)
            .ToList();
        if (items is null)
            return;

        // The command receives the underlying toys, not their view models, along with the target
        // index.
        new MoveDrawingItemToLayerCommand(DrawingVm.Toy, items, insertIndex, DrawingVm.Facade).Run();
    }

    /// <summary>
    /// Does not call the base implementation, so the base class's completion step is skipped.
    /// </summary>
    public override void DragDropCompleted(DragDropState state)
    {
    }
}

public class LayersViewDropIndicatorProvider : LinearDropVisualProvider
{
    public FrameworkElement CurrentDropVisual;

    public override FrameworkElement CreateDropVisual()
    {
        CurrentDropVisual = base.CreateDropVisual();
        return CurrentDropVisual;
    }
}
