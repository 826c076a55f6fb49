/*
 * Puts a callout's view on its parent canvas and lets the user drag it. The position is stored in
 * the view model as fractions of the canvas (ViewRelativeLeft/Top). Multi-bindings, set up when
 * the view first gets a parent, turn these fractions into Canvas.Left/Top. At that point a callout
 * with no position yet is placed next to its projected anchor. A drag runs from button down,
 * through mouse moves, to button up, and moves every selected callout in the canvas by one shared
 * delta. Each change marks the view model dirty and requests a scene update.
 */
using GARSALIA.Core;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Graphics;
using UI.Settings;
using UI.Settings.Base;
using UI.WpfCore.Controls;
using UI.WpfCore.Converters;

namespace UI.WpfCore.Views;

public abstract partial class CalloutViewBase : UserControl
{
    /// <summary>
    /// Pane used to project the anchor, to request scene updates and to fill the context menu.
    /// </summary>
    private readonly IGraphicsPaneViewModel _paneVm;
    /// <summary>
    /// Cursor position from the previous drag step, in canvas coordinates and clamped to the
    /// canvas; each move measures its delta from it.
    /// </summary>
    private Point _lastPointInCanvas;

    public CalloutViewBase (CalloutToyViewModelBase calloutVm, IGraphicsPaneViewModel paneVm)
    {
        _paneVm = paneVm;
        // The bindings built in OnVisualParentChanged with bare paths such as "ViewRelativeLeft"
        // resolve against this data context.
        DataContext = calloutVm;

        MouseLeftButtonDown += OnMouseLeftButtonDown;
    }

    protected override void OnVisualParentChanged (DependencyObject oldParent)
    {
        base.OnVisualParentChanged(oldParent);

        // Setup runs only when the view goes from no visual parent to a parent; removal, and moves
        // from one parent to another, skip it.
        if (oldParent != null)
        {
            return;
        }

        // The converter gets the relative left from the view model, the canvas width and the
        // callout's own width. Canvas.Left is therefore recomputed when any of the three changes.
        // OneWay keeps Canvas.Left from writing back to the view model.
        MultiBinding blX = new() { Converter = new CalloutRelativePositionConverter() };
        blX.Bindings.Add(new Binding("ViewRelativeLeft") { Mode = BindingMode.OneWay });
        blX.Bindings.Add(new Binding("ActualWidth") { Source = Parent, NotifyOnSourceUpdated = false });
        blX.Bindings.Add(new Binding("ActualWidth") { Source = this, Mode = BindingMode.OneWay });
        SetBinding(Canvas.LeftProperty, blX);

        MultiBinding blY = new() { Converter = new CalloutRelativePositionConverter() };
        blY.Bindings.Add(new Binding("ViewRelativeTop") { Mode = BindingMode.OneWay });
        blY.Bindings.Add(new Binding("ActualHeight") { Source = Parent, NotifyOnSourceUpdated = false });
        blY.Bindings.Add(new Binding("ActualHeight") { Source = this, Mode = BindingMode.OneWay });
        SetBinding(Canvas.TopProperty, blY);

        SizeChanged += OnSizeChanged;
        // Runs after the bindings exist, so the position it writes to the view model flows
        // straight into Canvas.Left/Top.
        InitializeAnchorPosition();
    }

    /// <summary>
    ///     If ViewRelativeLeft or ViewRelativeTop are invalid (i.e. NaN or Infinity), then this is the first render and we
    ///     need to initialize the left/top.
    ///     Logic:
    ///     1. If anchor is invalid, initialize to upper left (0.1,0.1)
    ///     2. Otherwise initialize next to the projected anchor, clamped to the view
    /// </summary>
    private void InitializeAnchorPosition ()
    {
        CalloutToyViewModelBase dataC = (CalloutToyViewModelBase)DataContext;
        // Only the left value is checked: when it is finite, the callout counts as already placed
        // and its top is kept too.
        if (!dataC.ViewRelativeLeft.IsNaNOrInfinity())
        {
            return;
        }

        // Okay, this is initially placing - set left and top based on anchor
        NVector3 anchor = dataC.GetAnchor();
        if (!anchor.IsValid())
        {
            dataC.ViewRelativeLeft = 0.1;
            dataC.ViewRelativeTop = 0.1;
        }
        else
        {
            // Project anchor onto screen
            WindowPos anchorOnScreen = _paneVm.GraphicsPane.ConvertWorldToWindow(anchor);
            // The formula maps x from -1..1 to 0..1 and adds 0.05 to the right. Example: x 0.2
            // gives 0.1+0.5+0.05 = 0.65.
            dataC.ViewRelativeLeft = (anchorOnScreen.x / 2 + 0.5 + 0.05).Clamp(0, 1);
            // y is flipped because window rows grow downward, and 0.05 moves the callout up.
            // Example: y 0.2 gives -(0.1-0.5)-0.05 = 0.35.
            dataC.ViewRelativeTop = (-1 * (anchorOnScreen.y / 2 - 0.5) - 0.05).Clamp(0, 1);
        }

        dataC.Dirty = true;
        _paneVm.GraphicsPane.RequestSceneUpdate(false);
    }

    private void OnSizeChanged (object sender, SizeChangedEventArgs e)
    {
        CalloutToyViewModelBase dataC = (CalloutToyViewModelBase)DataContext;
        // Stores the rendered size so that view-model logic outside this view can read the
        // callout's extent.
        dataC.ViewWidth = ActualWidth;
        dataC.ViewHeight = ActualHeight;

        if (ApplicationSettings.Instance.CalloutAutoArrangeMode == CalloutAutoArrangeMode.Off)
        {
            // Re-raising the position notifications makes the bindings on those properties
            // re-evaluate against the new size.
            dataC.RaisePropertyChanged("ViewRelativeTop");
            dataC.RaisePropertyChanged("ViewRelativeLeft");
        }

        dataC.Dirty = true;
        _paneVm.GraphicsPane.RequestSceneUpdate(false);
    }

    private void OnMouseMove (object sender, MouseEventArgs e)
    {
        FrameworkElement canvas = (FrameworkElement)Parent;
        Point curPos = e.GetPosition(canvas);

        // The cursor is clamped to the canvas, so dragging past an edge adds no further movement.
        if (curPos.X < 0)
        {
            curPos.X = 0;
        }
        else if (curPos.X > canvas.ActualWidth)
        {
            curPos.X = canvas.ActualWidth;
        }

        if (curPos.Y < 0)
        {
            curPos.Y = 0;
        }
        else if (curPos.Y > canvas.ActualHeight)
        {
            curPos.Y = canvas.ActualHeight;
        }

        // The deltas are fractions of the canvas. Example: width 800, last X 100, current X 140
        // gives relDx 0.05.
        double relDx = (curPos.X - _lastPointInCanvas.X) / canvas.ActualWidth;
        double relDy = (curPos.Y - _lastPointInCanvas.Y) / canvas.ActualHeight;

        CalloutToyViewModelBase vmC = (CalloutToyViewModelBase)DataContext;
        // Every selected callout in this canvas moves together, so the one shared delta is first
        // shrunk until it fits each of them.
        HashSet<CalloutToyViewModelBase> selectedToyVms = vmC.Facade.SelectionManager.SelectedToyViewModels.OfType<CalloutToyViewModelBase>().ToHashSet();
        List<CalloutViewBase> selectedCalloutViews = canvas.ChildrenOfType<CalloutViewBase>().Where(vb => selectedToyVms.Contains(vb.DataContext)).ToList();
        foreach (CalloutViewBase vb in selectedCalloutViews)
        {
            CalloutToyViewModelBase dataC = (CalloutToyViewModelBase)vb.DataContext;

            // Limit dx to the left of the window - calloutview->X + dx < 0 -> dx < -calloutview->X
            if (relDx < 0 && relDx < -dataC.ViewRelativeLeft)
            {
                relDx = -dataC.ViewRelativeLeft;
            }
            else if (relDx > 0)
            {
                // Limit dx to the right of the window - calloutview->X + vb->ActualWidth + dx > window->Width -> dx > window->Width - vb->ActualWidth - calloutview->X
                double plannedRight = dataC.ViewRelativeLeft + vb.ActualWidth / canvas.ActualWidth;
                if (plannedRight + relDx > 1)
                {
                    relDx = 1 - plannedRight;
                }
            }

            // Limit dy to the top of the window - calloutview->Y + dy < 0 -> dy < -calloutview->Y
            if (relDy < 0 && relDy < -dataC.ViewRelativeTop)
            {
                relDy = -dataC.ViewRelativeTop;
            }
            else if (relDy > 0)
            {
                // Limit dy to the bottom of the window - calloutview->Y + vb->ActualHeight + dy > window->Height -> dy > window->Height - vb->ActualHeight - calloutview->Y
                double plannedBottom = dataC.ViewRelativeTop + vb.ActualHeight / canvas.ActualHeight;
                if (plannedBottom + relDy > 1)
                {
                    relDy = 1 - plannedBottom;
                }
            }
        }

        // The last point moves to the clamped cursor even when the delta is zeroed, so later
        // deltas don't include the blocked part.
        _lastPointInCanvas = curPos;

        // A delta that is zero within 1e-14 leaves the positions as they are, and no dirty flag or
        // redraw is set.
        if (relDx.IsZeroWithinTolerance(1e-14) && relDy.IsZeroWithinTolerance(1e-14))
        {
            return;
        }

        foreach (CalloutViewBase vb in selectedCalloutViews)
        {
            CalloutToyViewModelBase dataC = (CalloutToyViewModelBase)vb.DataContext;
            dataC.ViewRelativeLeft += relDx;
            dataC.ViewRelativeTop += relDy;
            dataC.Dirty = true;
        }

        // One scene update request covers the whole group.
        vmC.Facade.GraphicsPaneMgr.RequestSceneUpdate(false);
    }

    private void OnMouseLeftButtonDown (object sender, MouseButtonEventArgs e)
    {
        // Starts a drag from the pressed point; move and release handlers live until release.
        _lastPointInCanvas = e.GetPosition((FrameworkElement)Parent);
        MouseMove += OnMouseMove;
        MouseLeftButtonUp += OnMouseLeftButtonUp;
        // Capture keeps move and up events coming to this view when the pointer leaves it, so the
        // release always detaches both handlers.
        CaptureMouse();
    }

    private void OnMouseLeftButtonUp (object sender, MouseButtonEventArgs e)
    {
        // Removing both handlers ends the drag; the next button down starts a new one.
        MouseMove -= OnMouseMove;
        MouseLeftButtonUp -= OnMouseLeftButtonUp;

        ReleaseMouseCapture();
    }

    /// <summary>
    ///     After a contextmenu is opened, set the menuitems source
    /// </summary>
    protected async void OnOpenCalloutContextMenu (object sender, ContextMenuEventArgs e)
    {
        CalloutToyViewModelBase vmDataC = (CalloutToyViewModelBase)DataContext;

        // Get context CubbyVm
        UI.Interfaces.Data.IFacade facade = vmDataC.Facade;
        // The menu acts on the first holder of the callout's toy. Without a view model for that
        // holder, the menu is left unfilled.
        UI.Interfaces.Data.ICubbyViewModel contextCubbyVm = facade.ViewModelManager.ViewModelForCubby(vmDataC.GetToy().GetFirstHolderOfMe());
        if (contextCubbyVm == null)
        {
            return;
        }

        // When the holder is selected, the menu covers every selected holder that has a callout
        // view model; otherwise it covers this holder alone.
        List<UI.Interfaces.Data.ICubbyViewModel> selectedCVms = facade.SelectionManager.IsSelected(contextCubbyVm)
                                                                    ? facade.SelectionManager.SelectedCubbyViewModels.Where(cvm => cvm.ToyViewModel is CalloutToyViewModelBase)
                                                                            .ToList()
                                                                    : contextCubbyVm.YieldList();

        List<IUserAction> uas = UserAction.GetDistinctUserActionsFor(selectedCVms, true).ToList();
        // Find-in-tree is added only when the menu covers exactly one holder.
        if (selectedCVms.Count == 1)
        {
            uas.Add(new UI.BusinessLogic.Commands.UserActions.FindInTreeUserAction(facade, selectedCVms[0]));
        }

        ContextMenuHelper.PopulateMenuItems(uas, ((FrameworkElement)sender).ContextMenu, _paneVm, null);
    }

    /// <summary>
    ///     After a contextmenu is closed, clear the selection manager context to not confuse toybar and dispose of the menu items
    /// </summary>
    protected void OnCloseCalloutContextMenu (object sender, RoutedEventArgs e)
    {
        CalloutToyViewModelBase vmDataC = (CalloutToyViewModelBase)DataContext;

        // Clear context
        vmDataC.Facade.SelectionManager.Context = null;
        // The menu is the sender; its user items are disposed after the context is cleared.
        ContextMenuHelper.DisposeUserItemsInMenu((ContextMenu)sender);
    }
}
