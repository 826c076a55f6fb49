#nullable disable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using GARSALIA.Graphics;
using Prism.Events;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Data.Data;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.Reports;
using UI.Interfaces.UI;
using UI.Injection;
using UI.Navigation.Wpf.Views.Tree;
using UI.Reporting.Wpf.Adorners;
using UI.Reporting.Wpf.Helpers;
using UI.Reporting.Wpf.Thumbs;
using UI.Reporting.Wpf.UserActions;
using UI.Reporting.Wpf.ViewModels;
using UI.Settings;
using UI.WpfCore;
using UI.WpfCore.Controls;
using UI.WpfCore.WindowSupport;
using Key = System.Windows.Input.Key;
using ModifierKeys = System.Windows.Input.ModifierKeys;
using UiKey = UI.Interfaces.UI.Key;
using UiModifierKeys = UI.Interfaces.UI.ModifierKeys;

namespace UI.Reporting.Wpf.Views;

[Export]
public partial class DrawingWindowView : GarsaliaWindow, IViewWithGraphics, IDrawingWindow
{
    /**
     * Variables/Properties
     */

    private ContentControl tempContent;
    /// <summary>
    /// This is the press point in RawArea coordinates. It is the anchor for the drag threshold, new
    /// item placement and resizing.
    /// </summary>
    private Point originalPoint;
    private bool _dragInProgress;
    private bool _newDrawingItemInProgress;
    private const int _dragThreshold = 10;
    private Adorner initialSizeAdorner;
    /// <summary>
    /// This is the last mouse position in ContentGrid coordinates, used to compute per-move pan
    /// deltas.
    /// </summary>
    private Point _mousePositionForDelta;

    /**
     * The aggregator used. Pulled from the container manually
     */
    private IEventAggregator Aggregator => IoC.Current.Container.GetInstance<IEventAggregator>();

    /// <summary>
    /// Returns a new list on each read, taken from RawArea's current children.
    /// </summary>
    private List<DrawingItemWrapper> AllDrawingItems
    {
        get => DrawingView.RawArea.Children.OfType<DrawingItemWrapper>().ToList();
    }

    public DrawingWindowViewModel ViewModel
    {
        get => (DrawingWindowViewModel)DataContext;
    }

    public IDrawingWindowViewModel InterfacedViewModel
    {
        get => (IDrawingWindowViewModel)DataContext;
    }

    public DrawingWindowView() : base("LayoutEditorView")
    {
        InitializeComponent();

        // The panel, toolbar and layer contexts are wired here rather than in the constructor.
        // ViewModel is read from DataContext, which must be set by this point.
        Loaded += (s, e) =>
        {
            DrawingView.DataContext = ViewModel.DrawingViewModel;
            LayoutProps.DataContext = ViewModel.PropertyPanel;
            ViewModel.PropertyPanel.SetView(LayoutProps);

            TextBoxToolbar.DataContext = new DrawingTextBoxToolbarViewModel()
            {
                SelectionManager = ViewModel.SelectionManager
            };

            TextBoxToolbar.DrawingWindowView = this;

            LayersView.DataContext = new DrawingLayersViewModel()
            {
                DrawingWindowViewModel = ViewModel,
                SelectionManager = ViewModel.SelectionManager
            };

            SetupHotkeys();

            //Update all the views
            IoC.Current.Container.GetInstance<IManageProjectFiles>().UpdateOpenWindowStates();

            //Generically hook into the Delta ScrollChanged event - and once we have a non-zero value, perform the OneTime calculations
            ScrollViewer.ScrollChanged += ScrollViewerOnScrollChanged;
            // Context menu handlers are attached to RawArea, where the menu itself lives.
            DrawingView.RawArea.ContextMenuOpening += RawArea_OnContextMenuOpening;
            DrawingView.RawArea.ContextMenuClosing += RawAreaOnContextMenuClosing;
        };

        Unloaded += (s, e) =>
        {
            IoC.Current.Container.GetInstance<IManageProjectFiles>().UpdateOpenWindowStates();
            // Cleanup is called when the window is unloaded.
            DrawingView.Cleanup();
        };
    }

    /// <summary>
    /// Runs once, as soon as layout first yields a scrollable height: centers the page, then
    /// unhooks itself and hands over to DrawingViewOnSizeChanged. Before that, ScrollableHeight is
    /// 0 and centering would do nothing.
    /// </summary>
    private void ScrollViewerOnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        if (ScrollViewer.ScrollableHeight != 0)
        {
            ScrollViewer.ScrollToHorizontalOffset(ScrollViewer.ScrollableWidth / 2d);
            ScrollViewer.ScrollToVerticalOffset(ScrollViewer.ScrollableHeight / 2d);

            ScrollViewer.ScrollChanged -= ScrollViewerOnScrollChanged;
            DrawingView.SizeChanged += DrawingViewOnSizeChanged;
        }
    }

    /// <summary>
    /// Keeps the page point under the mouse fixed while the drawing grows or shrinks on zoom, by
    /// shifting the scroll offsets by how far that point moved.
    /// </summary>
    private void DrawingViewOnSizeChanged(object sender, SizeChangedEventArgs e)
    {
        //Get map relative position
        Point pos = Mouse.GetPosition(DrawingView);

        //Get the % change
        var widthChange = e.NewSize.Width / e.PreviousSize.Width;
        var heightChange = e.NewSize.Height / e.PreviousSize.Height;

        //Get the index of the index of the sections of the map where we have the mouse
        double mapXSection = pos.X * widthChange - pos.X;
        // Example: the mouse is at X=200 and the width goes from 1000 to 2000. widthChange is 2,
        // so mapXSection is 200*2-200=200, and the horizontal offset grows by 200.
        double mapYSection = pos.Y * heightChange - pos.Y;

        ScrollViewer.ScrollToHorizontalOffset(ScrollViewer.HorizontalOffset + mapXSection);
        ScrollViewer.ScrollToVerticalOffset(ScrollViewer.VerticalOffset + mapYSection);
    }

    /// <summary>
    /// Copies the active pane's DataContext onto its group or split container, so that container
    /// binds to the same data as the pane.
    /// </summary>
    private void RadDocking_OnPaneStateChange(object sender, RadRoutedEventArgs e)
    {
        if (e.OriginalSource is not RadPane radPane || !radPane.IsActive)
        {
            return;
        }

        //The pane will always be the first item in the group or the child in the container
        var paneContainer =
            (radPane.Parent as RadPaneGroup)?.ParentContainer ?? radPane.PaneGroup?.Parent as RadSplitContainer;

        paneContainer.DataContext = radPane.DataContext;
    }

    private void RadDocking_OnActivePaneChanged(object sender, ActivePangeChangedEventArgs e)
    {
        var radPane = e.NewPane;

        if (radPane == null)
        {
            return;
        }

        //The pane will always be the first item in the group or the child in the container
        var paneContainer =
            (radPane.Parent as RadPaneGroup)?.ParentContainer ?? radPane.PaneGroup?.Parent as RadSplitContainer;

        paneContainer.DataContext = radPane.DataContext;
    }

    /// <summary>
    /// Keeps the view-model flags in step when a pane is closed from the docking UI, so the menu
    /// toggles reopen it correctly.
    /// </summary>
    private void RadDocking_OnClose(object sender, StateChangeEventArgs e)
    {
        foreach (var radPane in e.Panes.ToList())
        {
            var pane = (ContentControl)radPane;
            if (pane.Content is PropertyMapView)
            {
                ViewModel.PropPaneShowing = false;
            }

            if (pane.Content is DrawingLayersView)
            {
                ViewModel.LayerPaneShowing = false;
            }
        }
    }

    /// <summary>
    /// The flag is flipped first and the pane's hidden state is then taken from it, so the two
    /// never disagree.
    /// </summary>
    private void TogglePropPanelVisibility(object sender, RoutedEventArgs e)
    {
        ViewModel.PropPaneShowing = !ViewModel.PropPaneShowing;
        PropertiesPane.IsHidden = !ViewModel.PropPaneShowing;
    }

    private void ToggleLayerPanelVisibility(object sender, RoutedEventArgs e)
    {
        ViewModel.LayerPaneShowing = !ViewModel.LayerPaneShowing;
        LayersPane.IsHidden = !ViewModel.LayerPaneShowing;
    }

    /// <summary>
    /// Null when no graphical item is in edit mode.
    /// </summary>
    public IGraphicsPaneViewModel GetGraphicsPaneViewModel => ViewModel.DrawingViewModel.DrawingItems
        .OfType<DrawingGraphicalBaseToyViewModel>().FirstOrDefault(g => g.InEditMode)?.GraphicsPaneViewModel;

    public IColorBarOverlay GetColorBarOverlay => null;

    public IGraphicSettings GetGraphicsSettings => ViewModel.DrawingViewModel.DrawingItems
        .OfType<DrawingGraphicalBaseToyViewModel>().FirstOrDefault(g => g.InEditMode)?.GraphicSettings;

    /// <summary>
    /// Left press either starts a box select on empty space, selects or edits the item under the
    /// mouse, or begins creating a new item with the current tool.
    /// </summary>
    private void ContentGrid_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        //Used for delta movement
        _mousePositionForDelta = Mouse.GetPosition(ContentGrid);

        if (e.LeftButton == MouseButtonState.Pressed)
        {
            //Set for dragging and starting a mouse capture
            originalPoint = Mouse.GetPosition(DrawingView.RawArea);

            //Disable edit mode if not locked
            if (!ViewModel.LockEditItem)
            {
                ViewModel.DisableEditMode();
            }

            //Selecting
            if (ViewModel.SelectionMode)
            {
                //Get the drawing item under the mouse
                var item = AllDrawingItems.FirstOrDefault(c => c.IsMouseOver);

                //If we don't have a drawing item at the location we're in "box-selecting" mode...start drawing box to select things
                if (item is null)
                {
                    // Box select path: the method returns early, so _dragInProgress stays false
                    // for a selection box.
                    _newDrawingItemInProgress = true;
                    DrawingView.RawArea.CaptureMouse();
                    return;
                }
                //We are in DrawingItem directly selecting
                else
                {
                    //Edit mode
                    if (e.ClickCount == 2)
                    {
                        ViewModel.EnableEditMode(item.ToyViewModel);
                    }
                    //Select a drawing item
                    else
                    {
                        ProcessSelect(item.Yield());
                    }
                    // Marked handled so the press on an item does not go on to be treated as a
                    // press on empty page.
                    e.Handled = true;
                }
            }
            //Creating
            else
            {
                ViewModel.SelectionManager.ClearSelection();
                DrawingView.RawArea.CaptureMouse();
                _newDrawingItemInProgress = true;
            }
            _dragInProgress = true;
        }
    }

    private void ContentGrid_OnMouseMove(object sender, MouseEventArgs e)
    {
        var point = Mouse.GetPosition(ContentGrid);
        // The delta is measured from the previous move event, not from the press point, so each
        // pan step scrolls only by the latest movement.
        var delta = new Point(point.X - _mousePositionForDelta.X, point.Y - _mousePositionForDelta.Y);
        _mousePositionForDelta = point;

        //Panning
        if (e.MiddleButton == MouseButtonState.Pressed ||
            e.RightButton == MouseButtonState.Pressed && Keyboard.Modifiers == ModifierKeys.Shift)
        {
            // The delta is subtracted so the content follows the mouse. Dragging right lowers the
            // offset and the page moves right.
            ScrollViewer.ScrollToHorizontalOffset(ScrollViewer.ContentHorizontalOffset - delta.X);
            ScrollViewer.ScrollToVerticalOffset(ScrollViewer.ContentVerticalOffset - delta.Y);
            return;
        }

        // A new item or selection box is only created once the mouse has moved at least
        // _dragThreshold from the press point. A plain click therefore never leaves a 1x1 temp
        // item behind.
        if (_newDrawingItemInProgress &&
            PointPastThreshold(Mouse.GetPosition(DrawingView.RawArea)))
        {
            NewDrawingItemFromTool();
            // Cleared right away so the temp item is created once per drag, not on every later
            // move.
            _newDrawingItemInProgress = false;
        }

        //Left button event
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            if (tempContent is not null)
            {
                NewDrawingItemMouseMove();
            }
        }
    }

    private void ContentGrid_OnMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton == MouseButton.Left)
        {
            if (_newDrawingItemInProgress && ViewModel.SelectionMode)
            {
                ViewModel.SelectionManager.ClearSelection();
            }

            // Text mode creates its item on a plain click, even when the drag never passed the
            // threshold.
            if (_newDrawingItemInProgress && ViewModel.TextMode)
            {
                NewDrawingItemFromTool();
            }

            // Runs on every left release. It removes the size adorner and finishes any box select
            // or tool item started by this drag.
            FinishNewDrawingItemFromTool();

            // The capture was taken on RawArea in OnMouseDown, so it is released there, after the
            // temp content has been handled.
            DrawingView.RawArea.ReleaseMouseCapture();
            _dragInProgress = false;
            _newDrawingItemInProgress = false;
        }
    }

    private void ContentGrid_OnMouseWheel(object sender, MouseWheelEventArgs e)
    {
        ViewModel.DrawingViewModel.ViewModel.MouseWheelZoom(e.Delta > 0);
    }


    private async void MainGrid_OnDrop(object sender, DragEventArgs e)
    {
        //Check if present is valid, if not return a null conversion
        var dataObject = ValidDrop(e);

        //If it’s a list of strings we can assume it’s image files from the file system manager
        if (dataObject is List<string> files)
        {
            await ViewModel.AddImageFilesToDrawing(files);
        }
        //If it’s a list of toys we can assume it’s a toy drop from the toy browser
        else if (dataObject is List<Toy> toys)
        {
            //Grab the current focused drawing
            ViewModel.HandleToyDrop(DrawingToy, toys);
        }

        // The border is hidden after the awaited image import finishes, not before it.
        DropBorder.Visibility = Visibility.Collapsed;

        Activate();
    }

    private void MainGrid_OnDragEnter(object sender, DragEventArgs e)
    {
        if (ValidDrop(e) is null)
        {
            // Rejecting the drop here keeps the drop border hidden and shows the no-drop cursor.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }
        else
        {
            DropBorder.Visibility = Visibility.Visible;
        }
    }

    private void MainGrid_OnDragLeave(object sender, DragEventArgs e)
    {
        DropBorder.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// The toys the drag carries as a toy list, or null when it carries none.
    /// </summary>
    private static List<Toy> GetDroppedToys(DragEventArgs e)
    {
        return e.Data.GetData(typeof(List<Toy>)) is List<Toy> { Count: > 0 } toys ? toys : null;
    }

    /// <summary>
    /// Returns a list of image paths, a list of toys, or null when the drop cannot be used.
    /// DragEnter and Drop both call it, so the checks run on each of those events.
    /// </summary>
    private object ValidDrop(DragEventArgs e)
    {
        //Verify that this drag/drop operation carries a data object, else return null
        if (e.Data is not DataObject dataObject)
        {
            return null;
        }

        //Check whether the data is a file drop
        if (dataObject.GetDataPresent(DataFormats.FileDrop))
        {
            //Unbox the file array and make it a list of strings
            var files = ((string[])dataObject.GetData(DataFormats.FileDrop))?.ToList();

            //Check to see if the paths contain a list and can be worked with else return null
            if (files is null || !files.Any())
            {
                return null;
            }

            List<string> validPics = new List<string>();

            //Check if the paths contain a valid image file
            foreach (string p in files)
            {
                // A file counts as an image only if it actually loads. Files that fail are skipped
                // silently, and if none load the drop is rejected.
                try
                {
                    //If if file load operation worked out we can say we have a valid image as a file drop
                    System.Drawing.Image.FromFile(p).Dispose();
                    validPics.Add(p);
                }
                catch {}
            }

            if (!validPics.Any())
            {
                return null;
            }
            return validPics;
        }

        //Validate that the data is a toy and we have some kind of toy loader
        return GetDroppedToys(e);
    }

    /// <summary>
    /// Escape leaves edit mode unless the edit item is locked. The key is marked handled only when
    /// edit mode actually ends.
    /// </summary>
    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (e.Key == Key.Escape && !ViewModel.LockEditItem && ViewModel.EditItem is not null)
        {
            ViewModel.DisableEditMode();
            e.Handled = true;
        }

        base.OnPreviewKeyDown(e);
    }

    /// <summary>
    /// The modifier keys pick the mode. Alt removes the items, Shift adds them, Control flips each
    /// item's own state, and no modifier replaces the selection.
    /// </summary>
    private async void ProcessSelect(IEnumerable<DrawingItemWrapper> items)
    {
        var selection = items.Select(i => i.ToyViewModel).ToList();

        //Subtractive select
        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Alt))
        {
            ViewModel.SelectionManager.SetSelection(null, selection);
        }
        //Additive select
        else if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
        {
            ViewModel.SelectionManager.SetSelection(selection, null);
        }
        //Toggle Select
        else if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
        {
            List<DrawingItemBaseToyViewModel> toAdd = new List<DrawingItemBaseToyViewModel>();
            List<DrawingItemBaseToyViewModel> toRemove = new List<DrawingItemBaseToyViewModel>();

            foreach (var s in selection)
            {
                if (s.IsSelected)
                {
                    toRemove.Add(s);
                }
                else
                {
                    toAdd.Add(s);
                }
            }

            ViewModel.SelectionManager.SetSelection(toAdd, toRemove);
        }
        //Standard select
        else
        {
            // With no modifier, the selection is only replaced when the clicked set is empty or
            // holds an unselected item. Clicking an item that is already selected keeps a
            // multi-selection intact. An empty set clears everything.
            if (!selection.Any() || selection.Any(i => !i.IsSelected))
            {
                ViewModel.SelectionManager.SetSelection(selection.Except(ViewModel.SelectionManager.SelectedItems).ToList(),
                    ViewModel.SelectionManager.SelectedItems.Except(selection).ToList());
            }
        }
    }

    /// <summary>
    /// The parameter order is miny, minx, maxx, maxy, and callers must match it. Edges that only
    /// touch still count as overlapping, so an item whose left edge equals maxx is selected.
    /// </summary>
    private void DoBoxSelect(double miny, double minx, double maxx, double maxy)
    {
        var selection = new List<DrawingItemWrapper>();

        //Get all of the drawing items
        foreach (var drawingItem in AllDrawingItems)
        {
            //Foreach Cast it to a drawingItem and make vars
            var left = Canvas.GetLeft(drawingItem);
            var top = Canvas.GetTop(drawingItem);
            var right = left + drawingItem.Width;
            var bottom = top + drawingItem.Height;

            //Do the bounding box overlap logic
            // X overlap
            if (!(maxx < left || minx > right))
            {
                //Y overlap
                if (!(maxy < top || miny > bottom))
                {
                    //Add the drawing item to the boxSelectList
                    selection.Add(drawingItem);
                }
            }
        }

        ProcessSelect(selection);
    }

    /// <summary>
    /// A new item is created from the currently selected tool.  
    /// </summary>
    private void NewDrawingItemFromTool()
    {
        tempContent = new ContentControl();
        Canvas.SetTop(tempContent, originalPoint.Y);
        Canvas.SetLeft(tempContent, originalPoint.X);
        tempContent.Width = 1;
        tempContent.Height = 1;

        if (ViewModel.SelectionMode)
        {
            //Temporary content is a selection box
            DrawingSelectionView dsb = new DrawingSelectionView();
            tempContent.Content = dsb;
            // int.MaxValue keeps the selection box drawn above every drawing item.
            Panel.SetZIndex(tempContent, int.MaxValue);
        }
        else
        {
            // Outside selection mode, the view model creates the feature. It can hand a real item
            // back through SubstituteTemporaryItem.
            ViewModel.NewFeature();
        }

        //Add the new element to the raw area to draw visually
        DrawingView.RawArea.Children.Add(tempContent);
    }

    /// <summary>
    /// After drag mode is completed, the inprocess item is removed, and the item is dropped onto the canvas.
    /// </summary>
    private async void FinishNewDrawingItemFromTool()
    {
        if (initialSizeAdorner is not null)
        {
            AdornerLayer.GetAdornerLayer(DrawingView.RawArea)?.Remove(initialSizeAdorner);
            initialSizeAdorner = null;
        }

        //If there is no content quit - if we are in selection mode and we have selection box content do a box select
        if (tempContent != null)
        {
            if (ViewModel.SelectionMode && tempContent.Content is DrawingSelectionView)
            {
                var minx = Canvas.GetLeft(tempContent);
                var miny = Canvas.GetTop(tempContent);

                // A width or height of NaN or infinity counts as 0, so an unsized box collapses to
                // a point at its top-left corner.
                var maxx = (tempContent.Width.IsNaNOrInfinity()
                    ? 0
                    : tempContent.Width) + minx;
                var maxy = (tempContent.Height.IsNaNOrInfinity()
                    ? 0
                    : tempContent.Height) + miny;

                DoBoxSelect(miny, minx, maxx, maxy);

                //Cleanup by removing the temp box
                DrawingView.RawArea.Children.Remove(tempContent);
                tempContent = null;
            }
            else
            {
                //Make sure the temp item is non-inlined content if it's one of our toyWrappers
                if (tempContent is DrawingItemWrapper)
                {
                    tempContent = null;
                }

                //Set back to selection mode
                ViewModel.SelectionMode = true;
            }
        }
    }

    private void NewDrawingItemMouseMove()
    {
        //We have a dragging operation and we need to size/adjust the temp item
        if (tempContent is LineItemWrapper lineItem)
        {
            //Adjust the lines end point
            MovePointThumb.AdjustLineForDragDelta(lineItem, new Point(lineItem.X1, lineItem.Y1), firstPoint: false);
        }
        else
        {
            //Adjust the size of the temp item
            ResizeThumb.AdjustExtentsForDragDelta(tempContent, Mouse.GetPosition(DrawingView.RawArea), originalPoint,
                verticalOnly: false, horizontalOnly: false,
                lockAspectRatio: (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift, originalAspectRatio: 1);

            //Show the size adorner for a new drawing item
            if (initialSizeAdorner is null && tempContent is DrawingItemWrapper)
            {
                var adornerLayer = AdornerLayer.GetAdornerLayer(DrawingView.RawArea);
                if (adornerLayer is not null)
                {
                    initialSizeAdorner = new SizeAdorner(tempContent);
                    adornerLayer?.Add(initialSizeAdorner);
                }
            }
        }
    }

    /// <summary>
    /// Is the mouse past the drag threshold
    /// </summary>
    private bool PointPastThreshold(Point curPt)
    {
        return Math.Abs(curPt.X - originalPoint.X) >= _dragThreshold ||
               Math.Abs(curPt.Y - originalPoint.Y) >= _dragThreshold;
    }

    /// <summary>
    ///  Based on the currently regionally dragged result, a callout or a view is dropped and starts resizing
    /// </summary>
    public bool SubstituteTemporaryItem(ContentControl newItem)
    {
        if ((tempContent is not null) && (newItem is not null))
        {
            newItem.Width = tempContent.Width;
            newItem.Height = tempContent.Height;
            Canvas.SetTop(newItem, Canvas.GetTop(tempContent));
            Canvas.SetLeft(newItem, Canvas.GetLeft(tempContent));

            //Remove the draggable data (the outline) from the drawing canvas
            DrawingView.RawArea.Children.Remove(tempContent);

            //Add the new result to the canvas
            DrawingView.RawArea.Children.Add(newItem);

            //Start the temp content operation
            tempContent = _dragInProgress ? newItem : null;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Holding Shift suppresses the menu entirely. The menu also does not open over empty page,
    /// because Handled is set when nothing is under the mouse.
    /// </summary>
    private void RawArea_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
        {
            e.Handled = true;
            return;
        }

        //Get the element under the mouse
        var wrapper = DrawingView.RawArea.Children.OfType<FrameworkElement>().ToList()
            .FirstOrDefault(c => c.IsMouseOver);

        e.Handled = wrapper is null;

        if (wrapper is not null)
        {
            var selections = ViewModel.SelectionManager.SelectedItems;

            //Change the selected drawing item
            var w = (DrawingItemWrapper)wrapper;
            // Right-clicking an unselected item selects it first, so the menu acts on what was
            // clicked.
            if (!selections.Contains(w.ToyViewModel))
            {
                ProcessSelect(w.YieldList());
            }

            var drawingItems = selections.Select(tvm => tvm.Toy);
            var facade = ViewModel.Facade;
            var cubbyViewModels = drawingItems.Select(t => facade.ViewModelManager.ViewModelForCubby(t.GetFirstHolderOfMe()))
                .ToList();

            //Populate the context menu with the correct commands
            var userActions = UserAction.GetDistinctUserActionsFor(cubbyViewModels, false).ToList();

            // Edit is offered only when every selected item can be edited.
            if (selections.All(di => di.CanEdit))
            {
                //Add the edit command
                var editAction = new EditDrawingItemAction(facade, ViewModel) {OverrideSelection = cubbyViewModels};
                userActions.Add(editAction);
            }

            //Check whether all callouts share the same graphics pane
            IGraphicsPaneViewModel paneViewModel = null;
            var allTheSame = false;
            foreach (var sel in selections)
            {
                if (sel is DrawingCalloutToyViewModel c)
                {
                    if (paneViewModel is null)
                    {
                        paneViewModel = c.GraphicalViewToyViewModel.GraphicsPaneViewModel;
                        allTheSame = true;
                    }
                    else if (paneViewModel != c.GraphicalViewToyViewModel.GraphicsPaneViewModel)
                    {
                        allTheSame = false;
                    }
                }
            }

            //Build up the context menu
            ContextMenuHelper.PopulateMenuItems(userActions, DrawingView.RawArea.ContextMenu,
                allTheSame ? paneViewModel : null);
        }
    }

    /// <summary>
    /// Menu items built for this opening are disposed on close, so each opening starts fresh.
    /// </summary>
    private void RawAreaOnContextMenuClosing(object sender, ContextMenuEventArgs e)
    {
        ContextMenuHelper.DisposeUserItemsInMenu(DrawingView.RawArea.ContextMenu);
    }

    public DrawingToy DrawingToy => ViewModel.DrawingViewModel.Toy;

    /// <summary>
    /// The undo list is re-sorted each time its submenu opens, so it shows the current history.
    /// </summary>
    private void RefreshUndoHistory(object sender, RoutedEventArgs e)
    {
        ((ICollectionView)UndoSortedCollection.Collection).Refresh();
    }

    private void MenuItem_OnSubmenuOpened(object sender, RoutedEventArgs e)
    {
        // Raising the change notification makes the drawings submenu re-read its list when opened.
        ViewModel.RaisePropertyChanged("DrawingsInJob");
    }

    /// <summary>
    /// Any toolbar or tool button ends edit mode before the tool changes.
    /// </summary>
    private void ToolbarButton_OnClick(object sender, RoutedEventArgs e)
    {
        ViewModel.DisableEditMode();
    }

    private void RadDocking_OnLoaded(object sender, RoutedEventArgs e)
    {
        IoC.Current.Container.GetInstance<IWorkspaceManager>().OnDockingLoaded(sender, false);
    }

    private void ZoomIn_OnClick(object sender, RoutedEventArgs e)
    {
        ViewModel.DrawingViewModel.ViewModel.StepZoom(true);
    }

    private void ZoomOut_OnClick(object sender, RoutedEventArgs e)
    {
        ViewModel.DrawingViewModel.ViewModel.StepZoom(false);
    }

    private void ZoomFit_OnClick(object sender, RoutedEventArgs e)
    {
        RefitAndCenterView();
    }

    /// <summary>
    /// Fits the page into the visible area and centers it
    /// </summary>
    public void RefitAndCenterView()
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            var drawing = ViewModel.DrawingViewModel.ViewModel;
            if (drawing is not null)
            {
                drawing.DisplayFactor = Math.Min(ScrollViewer.ViewportWidth / drawing.PageWidth,
                    ScrollViewer.ViewportHeight / drawing.PageHeight);
            }
        });

        // The centering is queued at ApplicationIdle so that layout has applied the new
        // DisplayFactor first. Before that, ScrollableWidth and ScrollableHeight still hold the
        // old values.
        Application.Current.Dispatcher.Invoke(() =>
        {
            ScrollViewer.ScrollToHorizontalOffset(ScrollViewer.ScrollableWidth / 2d);
            ScrollViewer.ScrollToVerticalOffset(ScrollViewer.ScrollableHeight / 2d);
        }, DispatcherPriority.ApplicationIdle);
    }

    protected override void UpdateCursor()
    {
        Dispatcher.BeginInvoke(new Action(() =>
        {
            ViewModel.OverrideCursor = (Cursor)IoC.Current.Container.GetInstance<ICursorManager>().GetCursor(SaCursors.Default);
        }));
    }

    object IView.DataContext { get => base.DataContext; set => base.DataContext = value; }

    /// <summary>
    /// Deletes the holders of the selected items, not the items themselves, through the command
    /// runner.
    /// </summary>
    private void DeleteSelectedItems()
    {
        var command = new DeleteCommand(ViewModel.Facade, ViewModel.SelectionManager.SelectedItems
            .Select(s => s.GetToy().GetFirstHolderOfMe()));
        ViewModel.Facade.CommandRunner.Run(command);
    }

    /// <summary>
    /// Window shortcuts: Delete removes the selection, the arrows nudge it (with Alt by a large
    /// step), Ctrl with plus or minus (main row or keypad) zooms, and F fits the view.
    /// </summary>
    private void SetupHotkeys()
    {
        WindowShortcuts.Push(DeleteSelectedItems, UiKey.Delete);
        WindowShortcuts.Push(NudgeLeft, UiKey.Left);
        WindowShortcuts.Push(NudgeLeftAlt, UiKey.Left, UiModifierKeys.Alt);
        WindowShortcuts.Push(NudgeRight, UiKey.Right);
        WindowShortcuts.Push(NudgeRightAlt, UiKey.Right, UiModifierKeys.Alt);
        WindowShortcuts.Push(NudgeUp, UiKey.Up);
        WindowShortcuts.Push(NudgeUpAlt, UiKey.Up, UiModifierKeys.Alt);
        WindowShortcuts.Push(NudgeDown, UiKey.Down);
        WindowShortcuts.Push(NudgeDownAlt, UiKey.Down, UiModifierKeys.Alt);
        WindowShortcuts.Push(ZoomInHotkey, UiKey.OemPlus, UiModifierKeys.Control);
        WindowShortcuts.Push(ZoomInAlternateHotkey, UiKey.Add, UiModifierKeys.Control);
        WindowShortcuts.Push(ZoomOutHotkey, UiKey.OemMinus, UiModifierKeys.Control);
        WindowShortcuts.Push(ZoomOutAlternateHotkey, UiKey.Subtract, UiModifierKeys.Control);
        WindowShortcuts.Push(FitSelectedOrView, UiKey.F);
    }

    private void NudgeLeft() => ViewModel.Nudge(DrawingWindowViewModel.NudgeDirection.Left);
    private void NudgeLeftAlt() => ViewModel.Nudge(DrawingWindowViewModel.NudgeDirection.Left, largeNudge: true);
    private void NudgeRight() => ViewModel.Nudge(DrawingWindowViewModel.NudgeDirection.Right);
    private void NudgeRightAlt() => ViewModel.Nudge(DrawingWindowViewModel.NudgeDirection.Right, largeNudge: true);
    private void NudgeUp() => ViewModel.Nudge(DrawingWindowViewModel.NudgeDirection.Up);
    private void NudgeUpAlt() => ViewModel.Nudge(DrawingWindowViewModel.NudgeDirection.Up, largeNudge: true);
    private void NudgeDown() => ViewModel.Nudge(DrawingWindowViewModel.NudgeDirection.Down);
    private void NudgeDownAlt() => ViewModel.Nudge(DrawingWindowViewModel.NudgeDirection.Down, largeNudge: true);
    private void ZoomInHotkey() => ViewModel.DrawingViewModel.ViewModel.StepZoom(true);
    private void ZoomInAlternateHotkey() => ViewModel.DrawingViewModel.ViewModel.StepZoom(true);
    private void ZoomOutHotkey() => ViewModel.DrawingViewModel.ViewModel.StepZoom(false);
    private void ZoomOutAlternateHotkey() => ViewModel.DrawingViewModel.ViewModel.StepZoom(false);

    private void FitSelectedOrView()
    {
        // When an item is in edit mode, its graphics are fitted instead of the page.
        if (ViewModel.EditItem is DrawingGraphicalBaseToyViewModel g)
        {
            new GraphicsFitSelectedUserAction(ViewModel.Facade, g.GraphicsPaneViewModel).Execute(null);
        }
        else
        {
            // Runs on a worker thread. RefitAndCenterView marshals its work back to the UI
            // dispatcher itself.
            Task.Run(RefitAndCenterView);
        }
    }
}
