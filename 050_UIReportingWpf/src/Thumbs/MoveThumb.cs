/*
 * Drag handle that moves every item in drawingItems by a common delta while keeping each item
 * inside the canvas. A first pass trims the delta wherever an item would cross a canvas edge. A
 * second pass applies the delta to all items and reports each move, so the group keeps its layout.
 * The cursor comes from the cursor manager and is refreshed whenever OverridePromptChanged is
 * published while the thumb is loaded.
 */
#region Using directives

using System;
using System.Windows;
using System.Windows.Input;

using GARSALIA.Core;

using Prism.Events;

using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Injection;
using UI.Interfaces.Managers;
using UI.Localization;

#endregion


namespace UI.Reporting.Wpf.Thumbs
{
    public class MoveThumb : DrawingItemThumb
    {
        /// <summary>
        /// Subscription taken on Loaded and disposed on Unloaded, so an unloaded thumb stops
        /// reacting to the event.
        /// </summary>
        private IDisposable _cursorToken;

        public MoveThumb()
        {
            ToolTip = PropertyStrings.Move_the_item_to_a_different_location_in_your_Drawing_;

            UpdateCursor();
            Loaded += (sender, args) =>
            {
                _cursorToken = IoC.Current.Container.GetInstance<IEventAggregator>().GetEvent<OverridePromptChanged>().Subscribe(_ =>
                {
                    UpdateCursor();
                });
            };
            Unloaded += (sender, args) =>
            {
                _cursorToken?.Dispose();
            };
        }

        protected override void OnDragDelta(Point dragDelta)
        {
            if (drawingItems != null)
            {
                foreach (var viewModel in drawingItems)
                {
                    // For example, on a canvas 500 wide, an item with Left 450 and Width 40 clamps
                    // a +20 move to 460, so the shared delta becomes 10.
                    var dx = (viewModel.Left + dragDelta.X).Clamp(0, canvas.ActualWidth - viewModel.Width);
                    if (!dx.IsEqualWithinTolerance(viewModel.Left + dragDelta.X))
                    {
                        dragDelta.X = dx - viewModel.Left;
                    }
                    var dy = (viewModel.Top + dragDelta.Y).Clamp(0, canvas.ActualHeight - viewModel.Height);
                    if (!dy.IsEqualWithinTolerance(viewModel.Top + dragDelta.Y))
                    {
                        dragDelta.Y = dy - viewModel.Top;
                    }
                }
                foreach (var viewModel in drawingItems)
                {
                    // The clamp is repeated because a later item in the first pass can change the
                    // delta after an earlier item's bounds were checked.
                    viewModel.Left = (viewModel.Left + dragDelta.X).Clamp(0, canvas.ActualWidth - viewModel.Width);
                    viewModel.Top = (viewModel.Top + dragDelta.Y).Clamp(0, canvas.ActualHeight - viewModel.Height);
                    viewModel.OnPositionChanged();
                }
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // While Ctrl is held the base drag handling is skipped. Either way the press is left
            // unhandled, so it keeps routing to other handlers.
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                base.OnMouseLeftButtonDown(e);
            }
            e.Handled = false;
        }

        private void UpdateCursor()
        {
            // Queued on the dispatcher, so the cursor is set asynchronously both from the
            // constructor and from the event callback.
            IoC.Current.Container.GetInstance<IDispatcher>().BeginInvoke(() =>
            {
                Cursor = (Cursor)IoC.Current.Container.GetInstance<ICursorManager>().GetCursor(SaCursors.MoveItem);
            });
        }
    }
}
