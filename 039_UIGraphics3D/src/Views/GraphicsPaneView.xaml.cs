/*
 * Hosts a 3D graphics pane inside a WPF border and drives its cursor and right-click menu from
 * mouse, keyboard and aggregator events. The pane is created or reused the first time DataContext
 * is set, after which the handler detaches itself, so a later DataContext replacement is not
 * picked up. Mouse handlers keep button, drag and poly-select flags that UpdateCursor reads to
 * choose a cursor. The pane's right-click event builds a context menu from user actions on the
 * dispatcher, and the menu's Closed handler clears the selection context again. Dispose releases
 * the subscription tokens and disposes the view model unless it is reusable.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using Prism.Events;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.Commands.UserActions.ColorBar;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Graphics3D.Models;
using UI.Graphics3D.ViewModels;
using UI.Graphics3D.Views;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.Settings;
using UI.Settings.Base;
using UI.WpfCore.Controls;
using Key = UI.Interfaces.UI.Key;
using ModifierKeys = System.Windows.Input.ModifierKeys;
using MouseButton = System.Windows.Input.MouseButton;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace UI.Graphics3D.Views
{
    [Export]
    public partial class GraphicsPaneView : IGraphicsPaneView
    {
        /// <summary>
        /// Assigned once from DataContext; most members read through it, so they depend on
        /// DataContext having been set.
        /// </summary>
        private GraphicsPaneViewModel _vm;
        /// <summary>
        /// Position of the latest mouse press in view coordinates, shared by drag detection and by
        /// the check that suppresses the context menu after a right-drag.
        /// </summary>
        private Point mouseDownPoint;
        private ICursorManager _cursorManager;
        private IDisposable _contextMenuToken;
        private IEventAggregator _aggregator;
        /// <summary>
        /// True once the pointer has moved past DragThreshold since the last press; cleared on
        /// every mouse up.
        /// </summary>
        private bool _inDrag;
        /// <summary>
        /// Mirrors the last PolySelectMode value and makes CrossHair the base cursor.
        /// </summary>
        private bool _inPoly;
        /// <summary>
        /// Aggregator subscriptions, disposed together in Dispose.
        /// </summary>
        private readonly List<IDisposable> _tokens = new List<IDisposable>();
        /// <summary>
        /// Per-button state set on mouse down and cleared on mouse up; UpdateCursor combines these
        /// flags with the keyboard state.
        /// </summary>
        private bool _isLeftButtonDown;
        private bool _isMiddleButtonDown;
        private bool _isRightButtonDown;

        /// <summary>
        /// Scales with the display factor so the drag distance is the same physical size; at a
        /// factor of 1.5 the threshold is 3 units.
        /// </summary>
        private static double DragThreshold => ApplicationRuntimeState.Instance.DisplayScaleFactor*2;
        /// <summary>
        /// Both services are resolved from the IoC container on first use and cached in their
        /// backing fields.
        /// </summary>
        private ICursorManager CursorManager => _cursorManager ?? (_cursorManager = IoC.Current.Container.GetInstance<ICursorManager>());
        private IEventAggregator Aggregator => _aggregator ?? (_aggregator = IoC.Current.Container.GetInstance<IEventAggregator>());

        public GraphicsPaneView()
        {
            // Pane creation is deferred to OnDataContextChanged, so only the handler is attached
            // here.
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;
        }

        // Creates the graphics pane. We need the graphics pane to be constructed in the UI thread and for a reference to exist on the UI thread
        // to make it easier to add cardinal views. Doing this in the constructor leads to some crashing issues, so I moved it to the DataContextChanged
        // event.
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This is the first sign our view has an actual ViewModel reference
            _vm = (GraphicsPaneViewModel) DataContext;

            // Make sure we don't already have an existing pane
            IFacade facade = _vm.Facade;

            // The pane manager takes the provider factory, the translator set for this view model,
            // the Container border as attach point, the graphics-effects settings and the building
            // units.
            IGraphicsProviderFactory factory = IoC.GetInstance<IGraphicsProviderFactory>();

            IGraphicsPane pane;

            // An existing pane on the view model is reused; a new pane is requested from the
            // manager only when the view model has none.
            pane = _vm.GraphicsPane ?? 
            facade.GraphicsPaneMgr.AddPane(_vm.FilteredPane,
                                                  GraphicsTranslatorSets.GraphicsTranslatorSetFactory.GetTranslatorSet(_vm),
                                                  AttachPoint,
                                                  _vm,
                                                  OverwriteSettingsProfile<ApplicationSettings>.Instance.GraphicsEffects,
                                                  facade.Building.Converter.BuildingUnits,
                                                  factory);

            // This should happen on a particular thread
            if (pane != null)
            {
                // Updates stay paused while the view model, subscriptions and resize hook are
                // wired, and resume at the end of this block.
                pane.PauseGraphicalUpdates();

                // Hands the pane to the view model before the events that act on it are
                // subscribed.
                _vm.SetPane(pane);

                // Modifier keys change the chosen cursor, so key down and key up both recompute
                // it; passing true asks Prism to keep a strong reference, which lasts until the
                // token is disposed.
                _tokens.Add(Aggregator.GetEvent<PreviewKeyDown>().Subscribe(_ =>
                                                                                {
                                                                                    UpdateCursor();
                                                                                }, true));

                _tokens.Add(Aggregator.GetEvent<PreviewKeyUp>().Subscribe(_ =>
                                                                              {
                                                                                  UpdateCursor();
                                                                              }, true));

                // Button or key state may have changed while another window had focus, so
                // activation recomputes the cursor.
                _tokens.Add(Aggregator.GetEvent<MainWindowActivatedEvent>().Subscribe(_ =>
                                                                                      {
                                                                                          ResetState();
                                                                                      }, true));

                // Poly-select mode toggles both the pane's poly selection and the crosshair
                // cursor.
                _tokens.Add(Aggregator.GetEvent<PolySelectMode>().Subscribe(UpdatePolyMode, true));
                _tokens.Add(Aggregator.GetEvent<PolySelectModeCancel>().Subscribe(_ =>
                                                                                      {
                                                                                          CancelCurrentPolySelect();
                                                                                      }, true));

                // Subscribed without the keep-alive flag, so Prism keeps only a weak reference to
                // this handler.
                _tokens.Add(Aggregator.GetEvent<OverridePromptChanged>().Subscribe(_ =>
                                                                                       {
                                                                                           UpdateCursor();
                                                                                       }));
                // Sets the starting cursor from the current key and button state.
                UpdateCursor();

                // The right-click registration is kept apart from the aggregator tokens and
                // disposed on its own in Dispose.
                _contextMenuToken = _vm.EventManager.Register(GraphicsPaneEvent.RightClick,
                                                              ShowContextMenu);

                // Hooked only after a pane exists, so size changes reach the view model only when
                // there is a pane.
                SizeChanged += Container_OnSizeChanged;

                // GraphicsPane reads _vm.GraphicsPane, so this resumes updates on the pane the
                // view model now exposes.
                GraphicsPane.ResumeGraphicalUpdates();
            }

            // This check might not be needed all the time, but when we are using 3 3d applications there is a clear difference between closing 
            // and opening windows
            DataContextChanged -= OnDataContextChanged;
        }

        /// <summary>
        /// Marking the event handled stops WPF from opening the context menu on its own;
        /// ShowContextMenu opens it by setting IsOpen.
        /// </summary>
        private async void Container_OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Runs for the pane's RightClick event with the clicked object; it builds either one flat
        /// list of actions or one submenu per ambiguous toy.
        /// </summary>
        private async void ShowContextMenu(object o)
        {
            // A right press that moved past the threshold was an orbit drag, so no menu is shown;
            // the mouse position is read through the dispatcher because Mouse.GetPosition needs
            // the view's thread.
            if (PointPastThreshold(Dispatcher.Invoke(() => Mouse.GetPosition(this))))
            {
                return;
            }

            // Only cubby view models get a menu; any other clicked object is ignored.
            if (!(o is ICubbyViewModel cubbyVm))
            {
                return;
            }

            // Menu items and the menu itself are WPF objects, so everything below runs through the
            // dispatcher.
            IoC.Current.Container.GetInstance<IDispatcher>().Invoke(() =>
                                                                        {
                                                                            bool showContextMenu;
                                                                            List<IUserAction> userActions = new List<IUserAction>();
                                                                            // A construction that applies to the clicked cubby
                                                                            // takes precedence; otherwise the cubby itself is
                                                                            // the context.
                                                                            ICubbyViewModel context = SelectionManager.GetConstructionIfApplicable(_vm.Facade,
                                                                                                                                                   cubbyVm) ??
                                                                                                      cubbyVm;

                                                                            // Uses a per-object menu when the context is not
                                                                            // part of the selection or is the single selected
                                                                            // item; otherwise the whole selection is acted on
                                                                            // together.
                                                                            if (_vm.Facade.SelectionManager.IsSelected(context) == false ||
                                                                                _vm.Facade.SelectionManager.SelectedCubbyViewModels.Count == 1)
                                                                            {
                                                                                // When toys under the context are ambiguous, the
                                                                                // user picks one from a submenu per toy instead of
                                                                                // getting one flat action list.
                                                                                List<IToyViewModel> ambiguousToys = ContextMenuHelper.GetAmbiguousToys(_vm.Facade, context.ToyViewModel);
                                                                                if (ambiguousToys.Any())
                                                                                {
                                                                                    // The ambiguous branch adds submenus directly, so
                                                                                    // old items are cleared here first.
                                                                                    Container.ContextMenu.Items.Clear();
                                                                                    foreach (IToyViewModel tm in ambiguousToys)
                                                                                    {
                                                                                        List<IUserAction> ambiguousUa = new List<IUserAction>();
                                                                                        // Actions for each toy come from the view model of
                                                                                        // its first holder.
                                                                                        List<ICubbyViewModel> vms = _vm.Facade.ViewModelManager.ViewModelForCubby(tm.GetToy().GetFirstHolderOfMe()).YieldList();
                                                                                        // Get User Actions
                                                                                        ambiguousUa.AddRange(UserAction.GetDistinctUserActionsFor(vms, true));

                                                                                        // Creates the parent menu item and adds it to the root context menu
                                                                                        MenuItem subMenu = new MenuItem
                                                                                                           {
                                                                                                               Header = tm.GetToy().Name
                                                                                                           };

                                                                                        // The submenu is added before actions are checked,
                                                                                        // so a toy with no actions still shows as a
                                                                                        // header-only item.
                                                                                        Container.ContextMenu.Items.Add(subMenu);

                                                                                        if (ambiguousUa.Any())
                                                                                        {
                                                                                            // Adds the Find In Tree Option
                                                                                            ICubbyViewModel vm = _vm.Facade.ViewModelManager.ViewModelForCubby(tm.GetToy().GetFirstHolderOfMe());
                                                                                            // Find In Tree targets the holder's view model, not
                                                                                            // the toy.
                                                                                            ambiguousUa.Add(new FindInTreeUserAction(_vm.Facade, vm));
                                                                                            // Adds the callout option
                                                                                            if (tm.GetToy() is ICalloutTarget)
                                                                                            {
                                                                                                // The callout action is only offered when the toy is
                                                                                                // a callout target.
                                                                                                ambiguousUa.Add(new AddCalloutUserAction(_vm.Facade)
                                                                                                                {
                                                                                                                    FromContextMenu = true,
                                                                                                                    GraphicsPaneViewModel = _vm
                                                                                                                });
                                                                                            }

                                                                                            // ShouldCreateUserAction decides from the toy and
                                                                                            // the pane's color bar overlay and returns the
                                                                                            // action through the out parameter.
                                                                                            if (ToggleColorBarUserAction.ShouldCreateUserAction(tm,
                                                                                                                                                _vm.ColorBarOverlay,
                                                                                                                                                out ToggleColorBarUserAction ua))
                                                                                            {
                                                                                                ambiguousUa.Add(ua);
                                                                                            }

                                                                                            // Binds the collected actions to the holder's view
                                                                                            // model before they become menu items.
                                                                                            ContextMenuHelper.SetContextOnUserActions(ambiguousUa, _vm.Facade.ViewModelManager.ViewModelForCubby(tm.GetToy().GetFirstHolderOfMe()).YieldList());

                                                                                            // Items go into the toy's submenu; the toy is passed
                                                                                            // along with the view model.
                                                                                            ContextMenuHelper.PopulateMenuItems(ambiguousUa, subMenu, _vm, tm);
                                                                                        }
                                                                                    }

                                                                                    // Set without regard to whether any submenu got
                                                                                    // items, so the ambiguous menu always opens.
                                                                                    showContextMenu = true;
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Single-context path: distinct actions, then Find
                                                                                    // In Tree, then the optional callout and color bar
                                                                                    // actions.
                                                                                    userActions.AddRange(UserAction.GetDistinctUserActionsFor(context.YieldList(), true));

                                                                                    // Adds the Find In Tree Option
                                                                                    userActions.Add(new FindInTreeUserAction(_vm.Facade, context));

                                                                                    // Adds the callout option
                                                                                    if (context.GetToy() is ICalloutTarget)
                                                                                    {
                                                                                        userActions.Add(new AddCalloutUserAction(_vm.Facade)
                                                                                                        {
                                                                                                            FromContextMenu = true,
                                                                                                            GraphicsPaneViewModel = _vm
                                                                                                        });
                                                                                    }

                                                                                    if (ToggleColorBarUserAction.ShouldCreateUserAction(context.ToyViewModel,
                                                                                                                                        _vm.ColorBarOverlay,
                                                                                                                                        out ToggleColorBarUserAction ua))
                                                                                    {
                                                                                        userActions.Add(ua);
                                                                                    }

                                                                                    // Set the context for the user actions
                                                                                    ContextMenuHelper.SetContextOnUserActions(userActions, context.YieldList());

                                                                                    // Here the menu opens only if PopulateMenuItems
                                                                                    // reports that it added something.
                                                                                    showContextMenu = ContextMenuHelper.PopulateMenuItems(userActions, Container.ContextMenu,
                                                                                                                                    _vm);
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                // Multi-selection path: actions are gathered across
                                                                                // all selected cubbies, with no Find In Tree entry.
                                                                                userActions.AddRange(UserAction.GetDistinctUserActionsFor(_vm.Facade.SelectionManager.SelectedCubbyViewModels, true));

                                                                                // Callout is offered only if every selected item is
                                                                                // a callout target; one that is not removes the
                                                                                // option.
                                                                                if (_vm.Facade.SelectionManager.SelectedCubbyViewModels.All(cvm => cvm.GetToy() is ICalloutTarget))
                                                                                {
                                                                                    userActions.Add(new AddCalloutUserAction(_vm.Facade)
                                                                                                    {
                                                                                                        FromContextMenu = true,
                                                                                                        GraphicsPaneViewModel = _vm
                                                                                                    });
                                                                                }

                                                                                // The color bar check receives the toy view models
                                                                                // of the whole selection.
                                                                                if (ToggleColorBarUserAction.ShouldCreateUserAction(new List<IToyViewModel>(_vm.Facade.SelectionManager.SelectedCubbyViewModels.Select(c => c.ToyViewModel)), _vm.ColorBarOverlay, out ToggleColorBarUserAction ua))
                                                                                {
                                                                                    userActions.Add(ua);
                                                                                }

                                                                                showContextMenu = ContextMenuHelper.PopulateMenuItems(userActions, Container.ContextMenu, _vm);
                                                                            }

                                                                            // The selection context is set only when the menu
                                                                            // opens; Container_OnPreviewMouseDown treats a
                                                                            // non-null context as an open menu.
                                                                            if (showContextMenu)
                                                                            {
                                                                                // The background brush is fetched from application
                                                                                // resources each time and is null if the resource is
                                                                                // missing.
                                                                                Container.ContextMenu.Background = Application.Current.TryFindResource("MenuBackgroundBrush") as Brush;
                                                                                _vm.Facade.SelectionManager.Context = context;
                                                                            }

                                                                            // Also set when nothing is shown, so a menu left
                                                                            // open from before is closed.
                                                                            Container.ContextMenu.IsOpen = showContextMenu;
                                                                        });
        }

        /// <summary>
        /// Clearing the context ends the open-menu state checked in Container_OnPreviewMouseDown,
        /// and the menu's user items are disposed.
        /// </summary>
        private void ContextMenu_Closed(object sender, RoutedEventArgs e)
        {
            _vm.Facade.SelectionManager.Context = null;
            ContextMenuHelper.DisposeUserItemsInMenu(Container.ContextMenu);
        }

        /// <summary>
        /// Passed to AddPane as the element the pane renders into.
        /// </summary>
        public System.Windows.Controls.Border AttachPoint => Container;
        public object Host { get; set; }
        /// <summary>
        /// Reads through _vm, so these members are only valid after DataContext has been set.
        /// </summary>
        public IGraphicsPane GraphicsPane => _vm.GraphicsPane;
        public IGraphicsPaneViewModel GraphicsPaneViewModel => _vm;
        // Provides an ability for the rendering to disable the cursor update code (For Point Insp)
        public bool DisableOrbitCursor { get; set; }

        #region Disposal

        #region Dispose

        /// <summary>
        /// Tokens are disposed and the list cleared, so a second call disposes no subscription
        /// twice.
        /// </summary>
        public void Dispose()
        {
            _tokens.ForEach(t => t.Dispose());
            _tokens.Clear();

            // if this view model is a PooledVmBase, then the view should not dispose of it
            if (!(_vm is IReusableGraphicsPaneViewModel))
            {
                // Reusable view models outlive this view, so only other view models are disposed
                // with it.
                _vm?.Dispose();
            }
            _contextMenuToken?.Dispose();
        }

        #endregion

        #region Cursor Handling

        /// <summary>
        /// Picks a cursor from the button flags, the drag and poly flags and the held keys, then
        /// sets it on the UI thread. Example: right button alone with no keys and a drag past the
        /// threshold gives FreeOrbit, while the same press before the pointer moves keeps Default.
        /// </summary>
        private void UpdateCursor()
        {
            var keySet = GraphicsKeyStateManager.GetKeyState();
            // CrossHair in poly mode, otherwise Default; used whenever no rule below matches,
            // including two or more held keys.
            SaCursors newCursor = _inPoly ? SaCursors.CrossHair : SaCursors.Default;
            // No keys held: mouse buttons alone choose the cursor.
            if (keySet.Count == 0)
            {
                // Orbit applies only with right alone, no other button, orbit cursor not disabled,
                // and a drag already started.
                if (_isRightButtonDown)
                {
                    if (!_isLeftButtonDown && !_isMiddleButtonDown && !DisableOrbitCursor)
                    {
                        //Disable cursor change if middle button is down, to avoid Point insp insert new Points flickering.
                        if(_inDrag)
                        {
                            // Only change cursor if mouse has moved more than threshold
                            newCursor = SaCursors.FreeOrbit;
                        }
                    }
                }
                else if (_isMiddleButtonDown)
                {
                    // Middle without left gives Span, whether or not a drag has started.
                    if (!_isLeftButtonDown)
                    {
                        // This could have been the code that is causing issues with the graphics trying to update sometimes when it wasn't 
                            newCursor = SaCursors.Span;
                        }
                }
                else if (_inPoly)
                {
                    // Poly mode wins over a left-button pan when no key is held.
                    newCursor = SaCursors.CrossHair;
                }
                else if (_isLeftButtonDown)
                {
                    // Left alone shows Pan only after the drag threshold is crossed.
                    if (_inDrag)
                    {
                        newCursor = SaCursors.Pan;
                    }
                }
            }
            else if (keySet.Count == 1)
            {
                // One key held: each key is tested on its own, and with only one key at most one
                // block below applies; shift with right gives Span.
                if (keySet.Contains(Key.LeftShift) || keySet.Contains(Key.RightShift))
                {
                    // shift
                    // don't change because of middle button pan change
                    if (_isRightButtonDown)
                    {
                        newCursor = SaCursors.Span;
                    }
                }
                // Ctrl with right gives Roll; ctrl with left gives Dolly; right is checked first.
                if (keySet.Contains(Key.LeftCtrl) || keySet.Contains(Key.RightCtrl))
                {
                    // control
                    if (_isRightButtonDown)
                    {
                        newCursor = SaCursors.Roll;
                    }
                    else if (_isLeftButtonDown)
                    {
                        newCursor = SaCursors.Dolly;
                    }
                }
                // Alt with left gives CrossHairMinus in poly mode or Pusher while dragging.
                if (keySet.Contains(Key.LeftAlt) || keySet.Contains(Key.RightAlt))
                {
                    // alt
                    if (_isLeftButtonDown)
                    {
                        if(_inPoly)
                        {
                            newCursor = SaCursors.CrossHairMinus;
                        }
                        else if (_inDrag)
                        {
                            newCursor = SaCursors.Pusher;
                        }
                    }
                    else
                    {
                        // Alt without the left button always gives Grabber, even if right or
                        // middle is down.
                        newCursor = SaCursors.Grabber;
                    }

                }
            }
            // Invoke marshals the cursor change onto the container's thread, because UpdateCursor
            // is also reached from aggregator callbacks.
            Container.Dispatcher.Invoke(delegate
            {
                Container.Cursor = (Cursor)CursorManager.GetCursor(newCursor);
            });
        }

        /// <summary>
        /// Just recomputes the cursor from the current flags and keys; no flag is cleared.
        /// </summary>
        private void ResetState()
        {
            UpdateCursor();
        }

        #endregion

        #region Supporting Methods

        /// <summary>
        /// Records which button went down and where, refreshes the cursor, completes a poly
        /// selection on a left double-click, and starts watching for a drag.
        /// </summary>
        private void Container_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            switch (e.ChangedButton)
            {
                case MouseButton.Left:
                    _isLeftButtonDown = true;
                    break;
                case MouseButton.Right:
                    _isRightButtonDown = true;
                    break;
                case MouseButton.Middle:
                    _isMiddleButtonDown = true;
                    break;
            }
            // Stored before any drag check, so movement is measured from this press.
            mouseDownPoint = e.GetPosition(this);
            ResetState();

            // A left double-click finishes the current polygon only while poly selection is
            // enabled on the pane.
            if (e.ClickCount == 2 && _vm.GraphicsPane.EnablePolySelect)
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    // Current keyboard modifiers are passed as control, shift and alt flags of the
                    // selection method.
                    var modifiers = Keyboard.Modifiers;
                    bool control = (modifiers & ModifierKeys.Control) == ModifierKeys.Control;
                    bool alt = (modifiers & ModifierKeys.Alt) == ModifierKeys.Alt;
                    bool shift = (modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
                    _vm.GraphicsPane.CompleteCurrentPolySelect(new GraphicalSelectionMethod(true, false, control, shift, alt));
                }
            }

            // The drag detector stays attached until the threshold is crossed or a button is
            // released.
            MouseMove += Container_OnMouseDrag;
        }

        /// <summary>
        /// Watches movement after a press and flips into drag state once it goes past the threshold
        /// on either axis.
        /// </summary>
        private void Container_OnMouseDrag(object sender, MouseEventArgs e)
        {
            var curPt = e.GetPosition(this);
            if (PointPastThreshold(curPt))
            {
                // Detaches right after the first crossing, so the check and cursor update run once
                // per drag.
                _inDrag = true;
                MouseMove -= Container_OnMouseDrag;
                UpdateCursor();
            }
        }

        /// <summary>
        /// Clears only the released button's flag, but ends the drag for all buttons.
        /// </summary>
        private void Container_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                _isLeftButtonDown = false;
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                _isRightButtonDown = false;
            }
            else if (e.ChangedButton == MouseButton.Middle)
            {
                _isMiddleButtonDown = false;
            }

            // Marks the release handled so it does not bubble further, then ends any drag and
            // refreshes the cursor.
            e.Handled = true;
            _inDrag = false;
            MouseMove -= Container_OnMouseDrag;
            UpdateCursor();
        }

        /// <summary>
        /// Each axis is checked on its own; with a threshold of 2, a press at (10,10) and a move to
        /// (12,10) counts, while (11,11) does not.
        /// </summary>
        private bool PointPastThreshold(Point curPt) => Math.Abs(curPt.X - mouseDownPoint.X) >= DragThreshold ||
                                                             Math.Abs(curPt.Y - mouseDownPoint.Y) >= DragThreshold;

        /// <summary>
        /// Keeps the view flag and the pane's EnablePolySelect in step and shows the matching
        /// cursor.
        /// </summary>
        private void UpdatePolyMode(bool isOn)
        {
            _inPoly = isOn;
            _vm.GraphicsPane.EnablePolySelect = isOn;
            UpdateCursor();
        }

        /// <summary>
        /// Forwards the cancel event to the pane.
        /// </summary>
        private void CancelCurrentPolySelect()
        {
            _vm.GraphicsPane.CancelCurrentPolySelect();
        }
        /// <summary>
        /// Refreshes the cursor on entry, since keys or buttons may have changed while the pointer
        /// was outside.
        /// </summary>
        private void Container_OnMouseEnter(object sender, MouseEventArgs e)
        {
            ResetState();
        }

        #endregion

        #endregion

        /// <summary>
        /// A non-null context means the context menu is open, so the first click only closes it and
        /// is not passed to the pane.
        /// </summary>
        private void Container_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // If the context is not null then the context menu is open and we want this first click to close it
            if (_vm.Facade.SelectionManager.Context != null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Pushes the view's actual size to the view model on every resize.
        /// </summary>
        private void Container_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            _vm.Width = ActualWidth;
            _vm.Height = ActualHeight;
        }
    }
}
