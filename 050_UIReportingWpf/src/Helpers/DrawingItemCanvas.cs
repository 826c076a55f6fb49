/*
 * Attaches to a Canvas and keeps its child elements in step with a list of drawing item view
 * models assigned through the attached Children property. On each new list, OnChildrenChanged
 * matches existing children to view models by DataContext and adds wrappers built by
 * DrawingItemViewFactory for view models that are new. It swaps fresh content into table wrappers
 * flagged NeedsRedraw, removes and disposes children whose view model is gone, then runs
 * first-wrap processing. The attached ReadOnly value is read when wrappers are built, so it must
 * already hold a bool by the time children arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Reporting.Wpf.Views;
using UI.WpfCore.CoreLogic;

namespace UI.Reporting.Wpf.Helpers
{
    public class DrawingItemCanvas : Behavior<Canvas>
    {
        /// <summary>
        /// The change callback does nothing; ReadOnly is only read when wrappers are created or
        /// replaced, so changing it later leaves existing wrappers as they are.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty =
        DependencyProperty.RegisterAttached("ReadOnly", typeof(object), typeof(DrawingItemCanvas), new PropertyMetadata(null, OnReadOnlyChanged));

        public static void SetReadOnly(DependencyObject element, object value)
        {
            element.SetValue(ReadOnlyProperty, value);
        }

        public static object GetReadOnly(DependencyObject element)
        {
            return element.GetValue(ReadOnlyProperty);
        }

        private static void OnReadOnlyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            return;
        }

        /// <summary>
        /// The callback reconciles the canvas against the whole list each time; because WPF skips
        /// the callback when the new value equals the old one, assigning the same list instance
        /// again does not trigger a reconcile.
        /// </summary>
        public static readonly DependencyProperty ChildrenProperty =
                    DependencyProperty.RegisterAttached("Children", typeof(object), typeof(DrawingItemCanvas), new PropertyMetadata(null, OnChildrenChanged));

        public static void SetChildren(DependencyObject element, object value)
        {
            element.SetValue(ChildrenProperty, value);
        }

        public static object GetChildren(DependencyObject element)
        {
            return element.GetValue(ChildrenProperty);
        }

        private static void OnChildrenChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (!(dependencyObject is Canvas canvas))
            {
                return;
            }

            // A value that is not an IList of drawing item view models, including null, leaves the
            // canvas untouched rather than clearing it.
            var children = args.NewValue as IList<DrawingItemBaseToyViewModel>;
            if (children == null)
            {
                return;
            }

            // Snapshot taken before any additions, so wrappers added below are never candidates
            // for removal in this pass; elements whose DataContext is not a drawing item view
            // model are paired with a null ViewModel.
            var wrappers = canvas.Children.OfType<FrameworkElement>().Where(f => f.DataContext != null)
                .Select(c => new
                {
                    Element = c, 
                    ViewModel = c.DataContext as DrawingItemBaseToyViewModel
                }).ToList();

            // Despite its name, this collects the view models already on the canvas that must be
            // kept; every snapshot entry not in it is removed below. Example: canvas holds A and
            // B, new list is B and C, so C is added, B is kept and A is removed.
            var toyVmsToRemove = new List<DrawingItemBaseToyViewModel>();
            foreach (var vm in children)
            {
                if (vm == null)
                {
                    continue;
                }

                // add validated Wrappers that aren't already there
                if (wrappers.FirstOrDefault(c=>c.ViewModel == vm) == null)
                {
                    AddToCanvas(vm, canvas); 
                }
                else
                {
                    // Table view models already shown keep their wrapper, but their content is
                    // rebuilt when flagged for redraw.
                    toyVmsToRemove.Add(vm);
                    if (vm is DrawingTableToyViewModel tableToyVm)
                    {
                        if (tableToyVm.NeedsRedraw)
                        {
                            ReplaceTableContent(tableToyVm, canvas);
                        }
                    }
                }
            }

            // remove the ones that shouldn't be there
            foreach (var vm in wrappers.Select(c=>c.ViewModel).Except(toyVmsToRemove).ToList())
            {
                // prevent the removed item VM from being selected
                if (vm != null)
                {
                    // Elements that carried a non-drawing DataContext reach here as null and are
                    // still removed below; only this selection cleanup is skipped for them.
                    var drawingWindowView = VisualHelpers.FindAncestor<DrawingWindowView>(canvas);
                    drawingWindowView?.ViewModel?.SelectionManager?.RemoveFromSelection(vm);
                }

                // remove the corresponding wrappers
                foreach (var wrapper in wrappers.Where(c => c.ViewModel == vm))
                {
                    canvas.Children.Remove(wrapper.Element);

                    // give selection it's final chance to dispose before removing it from the view
                    object child = wrapper.Element;
                    // Disposal looks through the wrapper to its content and, for a Viewbox, to the
                    // Viewbox child, so the disposable part is the inner view.
                    if (child is DrawingItemWrapper di) child = di.Content;
                    if (child is Viewbox viewbox)
                    {
                        (viewbox.Child as IDisposable)?.Dispose();
                    }
                    else
                    {
                        (child as IDisposable)?.Dispose();
                    }
                }

            }

            // Runs after every reconcile, not just when something was added.
            FirstWrapProcessing(canvas);
        }

        private static void AddToCanvas(DrawingItemBaseToyViewModel toyVm, Canvas canvas)
        {
            var drawingView = VisualHelpers.FindAncestor<DrawingView>(canvas);
            // Without a DrawingView ancestor nothing is added; the view model is then still absent
            // from the canvas and gets another chance on the next Children change.
            if (drawingView == null)
            {
                return;
            }

            // create a new wrapper
            var readOnly = (bool) GetReadOnly(canvas);
            // The factory can return several elements for one view model, and each is handled
            // below.
            var list = DrawingItemViewFactory.Factory(toyVm, drawingView.ViewModel, readOnly);

            var tableToyVm = toyVm as DrawingTableToyViewModel;
            if (tableToyVm != null)
            {
                foreach (var frameworkElement in list)
                {
                    // For tables, each returned element is assumed to be a DrawingItemWrapper
                    // holding a Viewbox, and the table size is fitted to that Viewbox's child.
                    RemeasureTable(((Viewbox) ((DrawingItemWrapper) frameworkElement).Content).Child, tableToyVm);
                }
            }

            // set any drawing head factor
            var drawingToyViewModel = toyVm.GetDrawingToyViewModel();
            if (drawingToyViewModel != null)
            {
                toyVm.DisplayFactor = drawingToyViewModel.DisplayFactor;
            }

            foreach (var wrapper in list)
            {
                var drawingViewFindAncestor = VisualHelpers.FindAncestor<DrawingWindowView>(canvas);
                // When the window takes over a temporary item with this wrapper, the wrapper is
                // not added to the canvas and OnLoadedToView is not called for it.
                if (drawingViewFindAncestor?.SubstituteTemporaryItem(wrapper as ContentControl) == true)
                {
                    continue;
                }

                canvas.Children.Add(wrapper);
                if (wrapper is DrawingItemWrapper wrapperVm)
                {
                    // Called once for each DrawingItemWrapper added, so a view model producing
                    // several wrappers is notified several times.
                    toyVm.OnLoadedToView(readOnly);
                    if (!readOnly)
                    {
                        var selectionEnabled = VisualHelpers.FindAncestor<DrawingWindowView>(canvas)?.ViewModel.IsSelectionEnabled;
                        // With no DrawingWindowView ancestor the result is null, which leaves the
                        // item not selectable.
                        wrapperVm.ToyViewModel.Selectable = selectionEnabled == true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh wrapper only to take its content and moves that content into the wrapper
        /// already on the canvas, so that wrapper's placement and identity are kept.
        /// </summary>
        private static void ReplaceTableContent(DrawingTableToyViewModel tableToyVm, Canvas canvas)
        {
            var drawingView = VisualHelpers.FindAncestor<DrawingView>(canvas);
            if (drawingView == null)
            {
                return;
            }

            // find the current wrapper
            var wrapper = canvas.Children.OfType<DrawingTableItemWrapper>().FirstOrDefault(d => d.DataContext == tableToyVm);

            // create a new wrapper to take its content
            var readOnly = (bool) GetReadOnly(canvas);
            var wrapperForTemp = DrawingItemViewFactory.Factory(tableToyVm, drawingView.ViewModel, readOnly).FirstOrDefault() as DrawingItemWrapper;

            if (wrapper != null && wrapperForTemp != null)
            {
                RemeasureTable(((Viewbox) wrapperForTemp.Content).Child, tableToyVm);
                wrapper.Content = wrapperForTemp.Content;
            }
            // Cleared even when no existing table wrapper was found; the early return above leaves
            // it set, so the redraw is retried on a later change.
            tableToyVm.NeedsRedraw = false;
        }

        /// <summary>
        /// Measures the content at unbounded size and fits the view model to its aspect ratio,
        /// keeping Width when the content is wider and Height otherwise. Example: content 200x100
        /// gives ratio 2, so a width of 300 sets height 150; content 100x200 gives 0.5, so a height
        /// of 400 sets width 200.
        /// </summary>
        private static void RemeasureTable(UIElement element, DrawingTableToyViewModel tableToyVm)
        {
            element.Measure(new Size(double.MaxValue, double.MaxValue));
            var origSize = element.DesiredSize;
            double origAspRatio = origSize.Width / origSize.Height;
            if (origSize.Width > origSize.Height)
            {
                tableToyVm.Height = tableToyVm.Width / origAspRatio;
            }
            else
            {
                tableToyVm.Width = tableToyVm.Height * origAspRatio;
            }
            // Records the fitted size as the item's aspect size.
            tableToyVm.AspectHeight = tableToyVm.Height;
            tableToyVm.AspectWidth = tableToyVm.Width;
        }

        private static void FirstWrapProcessing(Canvas canvas)
        {
            // Only wrappers whose view model still has FirstWrap set are processed, so each item
            // gets this treatment once.
            var wrappers = canvas.Children.OfType<DrawingItemWrapper>()
                .Where(d => d.DataContext is DrawingItemBaseToyViewModel && (d.DataContext as DrawingItemBaseToyViewModel).FirstWrap).ToList();
            var view = VisualHelpers.FindAncestor<DrawingWindowView>(canvas);

            if (wrappers.Any())
            {
                // Edit mode is turned off once per pass, and only when at least one first-wrap
                // item exists.
                view?.ViewModel?.DisableEditMode();

                foreach (var wrapper in wrappers)
                {
                    if (wrapper.DataContext is DrawingItemBaseToyViewModel viewModel)
                    {
                        // The flag is cleared before OnFirstWrap is called.
                        viewModel.FirstWrap = false;
                        viewModel.OnFirstWrap();
                    }
                    // Scaling wrappers are sized to their content's natural measured size, which
                    // also becomes the aspect size.
                    if (wrapper.Scale)
                    {
                        var child = (wrapper.Content as Viewbox)?.Child;
                        if (child != null)
                        {
                            child.Measure(new Size(double.MaxValue, double.MaxValue));
                            wrapper.Width = child.DesiredSize.Width;
                            wrapper.Height = child.DesiredSize.Height;
                            wrapper.ToyViewModel.AspectHeight = wrapper.Height;
                            wrapper.ToyViewModel.AspectWidth = wrapper.Width;
                        }
                    }
                }
            }
        }
    }
}
