/*
 * Turns mouse gestures on a thumb into drag operations over the selected drawing items on the
 * thumb's canvas. A left press records the canvas, the start point and the designer item. Each
 * later move with the button held adds to the distance travelled, and once that distance passes a
 * zoom-scaled threshold the drag starts: the movable items are gathered and every move's delta
 * goes to the subclass through OnDragDelta. Releasing the button after a started drag notifies
 * each item and commits the whole set to the drawing's command stack in one call. Subclasses
 * supply only the per-move handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Reporting.Wpf.Helpers;
using UI.WpfCore.CoreLogic;
using GARSALIA.Data.Metrology;
using Point = System.Windows.Point;

namespace UI.Reporting.Wpf.Thumbs
{
    /// <summary>
    /// A base Thumb class, used to implement thumbs that drag/move whole objects across
    /// the design surface.  Objects that will be dragged by the associated thumb will be
    /// dragged on the same canvas as the selected object, and will be given the appropriate
    /// delta for each X,Y direction.
    /// </summary>
    public abstract class DrawingItemThumb : Thumb
    {
        /// <summary>
        /// Distance a press must travel before it counts as a drag. OnMouseMove divides it by the
        /// toy's DisplayFactor, so with a factor of 2 the drag starts after 2.5 canvas units.
        /// </summary>
        private double deltaThreshold = 5;

        #region Properties

        /// <summary>
        /// Helper property to obtain the cached RotateTransform object
        /// constructed when this Thumb was instantiated
        /// </summary>
        protected RotateTransform rotateTransform;

        /// <summary>
        /// Helper property that will return the single selected DesignerItem
        /// in the DesignSurfaceViewModel from its DataContext.
        /// </summary>
        protected ContentControl designerItem;

        #endregion

        /// <summary>
        /// Receives the canvas-space movement since the previous mouse move. It is called only
        /// after the threshold has been crossed, so movement before that point is never passed
        /// here.
        /// </summary>
        protected abstract void OnDragDelta(Point dragDelta);

        /// <summary>
        /// Runs once per gesture, on the first move past the threshold. It rebuilds drawingItems
        /// before telling each item that it is being dragged.
        /// </summary>
        protected virtual void OnDragStarted()
        {
            BuildDrawingItems();
            
            foreach (var dwItem in drawingItems)
            {
                dwItem.OnDragStarted();
            }
        }

        protected virtual void OnDragEnded()
        {
            foreach (var dwItem in drawingItems)
            {
                dwItem.OnDragEnded();
            }

            // The list is empty when nothing was movable. Otherwise the first item locates the
            // owning DrawingToyViewModel, which records all moved items as one command.
            if (drawingItems.Count == 0)
                return;

            (drawingItems.First().GetToy().FindDrawingAncestor().GetViewModel(drawingItems.First().Facade) as
                DrawingToyViewModel)?.CommitDragToCommandStack(drawingItems);
        }

        private double totalDelta;
        private bool pastThreshold;

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Per-gesture state is reset here, so a new press never inherits distance or threshold
            // state from the previous drag.
            designerItem = DataContext as ContentControl;
            canvas = designerItem.FindAncestor<Canvas>();
            totalDelta = 0;
            pastThreshold = false;
            // Positions are taken relative to the canvas, so the first move's delta is measured
            // from the press point in the same space the items live in.
            lastPoint = Mouse.GetPosition(canvas);

            if (designerItem != null)
                rotateTransform = designerItem.RenderTransform as RotateTransform;
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // A press and release that never crossed the threshold is a plain click: there is no
            // end notification and no command is committed.
            if (pastThreshold)
            {
                OnDragEnded();
            }

            base.OnMouseLeftButtonUp(e);
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {           
            // A right press while the left button is held is marked handled and skips base
            // handling, so it cannot interrupt a drag in progress.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
                return;
            }
            base.OnMouseRightButtonDown(e);
        }

        protected DrawingItemWrapper DrawingItemWrapper
        {
            get { return DataContext as DrawingItemWrapper; }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {

                Point currentPoint = Mouse.GetPosition(canvas);
                if (designerItem != null)
                {
                    // Moves are tracked only on a thumb whose toy is selected.
                    if (DrawingItemWrapper?.ToyViewModel.IsSelected == true)
                    {
                        double minDeltaHorizontal;
                        double minDeltaVertical;

                        double deltaHorizontal = currentPoint.X - lastPoint.X;
                        double deltaVertical = currentPoint.Y - lastPoint.Y;

                        minDeltaHorizontal = deltaHorizontal;
                        minDeltaVertical = deltaVertical;

                        // lastPoint advances on every move, even below the threshold, so each
                        // delta covers just one move.
                        lastPoint = currentPoint;

                        Point dragDelta = new Point(minDeltaHorizontal, minDeltaVertical);

                        // Distance is summed as |dx| + |dy|. Moves of (1, 1) then (1, -0.5) total
                        // 3.5, which exceeds the 2.5 limit at DisplayFactor 2, so the second move
                        // starts the drag and is the first delta delivered.
                        totalDelta += Math.Abs(dragDelta.X) + Math.Abs(dragDelta.Y);

                        if (totalDelta > deltaThreshold / DrawingItemWrapper.ToyViewModel.DisplayFactor)
                        {
                            // on first drag, lock all drawing items in place (in their drag state),
                            // so they are no longer draggable/resizable, but still displayed.
                            if (pastThreshold == false)
                            {
                                pastThreshold = true;
                                OnDragStarted();
                            }
                            OnDragDelta(dragDelta);
                        }
                    }
                }
            }
            base.OnMouseMove(e);
        }

        protected List<DrawingItemBaseToyViewModel> drawingItems;
        protected Canvas canvas;
        protected Point lastPoint;

        /// <summary>
        /// Collects the canvas children that are selected and not locked by the user. This happens
        /// only when the drawing itself is unlocked or its first ContextNode toward the root is an
        /// SPCSampleNode. If the children are not an IList of item view models, or the list is
        /// empty, the result is an empty list.
        /// </summary>
        private void BuildDrawingItems()
        {
            drawingItems = new List<DrawingItemBaseToyViewModel>();
            IList<DrawingItemBaseToyViewModel> items = DrawingItemCanvas.GetChildren(canvas) as IList<DrawingItemBaseToyViewModel>;
            DrawingToyViewModel vm = items?.FirstOrDefault()?.GetDrawingToyViewModel();
            if ((vm != null && !vm.Toy.Locked) || vm?.Toy.GetFirstInstanceOfTypeInFirstPathToRoot<ContextNode>() is SPCSampleNode)
            {
                drawingItems.AddRange(items.Where(c => c.IsSelected && !c.LockedByUser));
            }
        }
    }
}
