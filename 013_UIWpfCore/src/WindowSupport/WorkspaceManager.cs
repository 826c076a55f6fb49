/*
 * Manages the main window's docked pane workspace. It keeps a PaneInfo list describing the panes,
 * hooks a RadDocking control once it loads, and builds or tears down each pane's view model as
 * panes are loaded, shown or closed. Layouts are saved to and loaded from files in a Workspaces
 * folder under the settings path. The docking control's initial layout is kept in memory as the
 * default. Docking by drag is limited per pane type through the compass indicators, and pane
 * visibility changes are broadcast through the event aggregator. OnDockingLoaded must run for the
 * primary control before layout, visibility or screenshot calls, because those work on the stored
 * docking control.
 */
using System;
using System.Collections.ObjectModel;
using System.Composition;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GARSALIA.Core;
using GARSALIA.Logging;
using Prism.Events;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Data.Data;
using UI.Graphics3D.ViewModels;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Navigation.ViewModels.Tree;
using UI.Scripting.ViewModels;
using UI.WpfCore.Services;
using UI.WpfCore.Utilities;
using DockPosition = Telerik.Windows.Controls.Docking.DockPosition;

namespace UI.WpfCore.WindowSupport
{
    /// <summary>
    /// Exported as IWorkspaceManager with Shared, so every importer of the interface receives the
    /// same instance.
    /// </summary>
    [Export(typeof(IWorkspaceManager))]
    [Shared]
    public class WorkspaceManager : GarsaliaLightVmBase, IWorkspaceManager
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("WorkspaceManager");
        /// <summary>
        /// The primary docking control, set only when OnDockingLoaded is called with
        /// primaryDockingControl true. It stays null until then, which SaveLayout and IsPaneVisible
        /// check for.
        /// </summary>
        private RadDocking _dockingControl;
        /// <summary>
        /// Passed to each pane view model's constructor, and given references to the view models
        /// built here. It is null after ResetFacade until SetFacade runs again; SetFacadePaneAccess
        /// then does nothing.
        /// </summary>
        private IFacade _facade;
        /// <summary>
        /// Snapshot of the docking control's layout, taken in InitializeLayout before any saved
        /// file is applied. LoadLayout with a null file name reloads from these bytes.
        /// </summary>
        private byte[] _defaultLayoutAsBytes;
        /// <summary>
        /// Code below casts each RadPane's Tag to PaneInfo and finds panes with PaneForItem from
        /// these entries. Lookups by type use FirstOrDefault, so the first entry of a type wins.
        /// </summary>
        public ObservableCollection<PaneInfo> Panes { get; } = new ObservableCollection<PaneInfo>();

        /// <summary>
        /// Seeds one entry per fixed pane kind, with no identifier and no view model. Other kinds,
        /// such as CrossSection or WatchWindow, only appear when AddPane is called for them.
        /// </summary>
        public WorkspaceManager()
        {
            Panes.Add(new PaneInfo(PaneType.Tools, null, null));
            Panes.Add(new PaneInfo(PaneType.Instrument, null, null));
            Panes.Add(new PaneInfo(PaneType.Tree, null, null));
            Panes.Add(new PaneInfo(PaneType.Actions, null, null));
            Panes.Add(new PaneInfo(PaneType.Graphics, null, null));
            Panes.Add(new PaneInfo(PaneType.Criteria, null, null));
            Panes.Add(new PaneInfo(PaneType.Properties, null, null));
            Panes.Add(new PaneInfo(PaneType.ScriptRunning, null, null));
            Panes.Add(new PaneInfo(PaneType.ScriptRecorder, null, null));
        }

        /// <summary>
        /// Folder holding layout files; SaveLayout creates it when it is missing.
        /// </summary>
        public string WorkspacesDirectory
        {
            get
            {
                return Path.Combine(Globals.SettingsFilePath, "Workspaces");
            }
        }

        /// <summary>
        /// Written after every successful LoadLayout and by SaveCurrentLayout. InitializeLayout
        /// reads it at startup when it exists.
        /// </summary>
        private string CurrentLayoutFileName
        {
            get
            {
                return Path.Combine(WorkspacesDirectory, "Current.inwc");
            }
        }

        #region WpfGraphicsPane focus tracking and related

        /// <summary>
        /// Updated when a pane whose content is a graphics view becomes active or is built.
        /// CloseTransientPane resets it to the main graphics view when the pane it points to
        /// closes.
        /// </summary>
        public IViewWithGraphics LastActiveGraphicsView { get; set; }

        /// <summary>
        /// Runs on the UI thread because it reads the application's window list. It prefers an
        /// active top-level window that itself implements IViewWithGraphics, and otherwise returns
        /// LastActiveGraphicsView, which may be null. The cast through object lets the interface
        /// reference be read as a Window.
        /// </summary>
        public IViewWithGraphics GetActiveViewWithGraphics()
        {
            IViewWithGraphics activeFittableView = null;
            Dispatcher.Invoke(() =>
            {
                activeFittableView = Application.Current.Windows.OfType<IViewWithGraphics>().FirstOrDefault(w => ((Window)(object)w).IsActive);
                if (activeFittableView == null)
                {
                    activeFittableView = LastActiveGraphicsView;
                }
            });
            return activeFittableView;
        }
        #endregion WpfGraphicsPane focus tracking and related

        #region Facade injection

        /// <summary>
        /// Stores the new facade. If the docking control is already loaded, it rebuilds each pane
        /// that had a view model, so the new view model is constructed with this facade.
        /// KillContentForPane returns false for panes with no content, so empty panes stay empty.
        /// Transient panes lose their entry and are not rebuilt. ToList takes a copy because
        /// entries can be removed during the loop.
        /// </summary>
        public void SetFacade(IFacade facade)
        {
            _facade = facade;
            if (_dockingControl != null)
            {
                Dispatcher.Invoke(() =>
                {
                    foreach (var pane in _dockingControl.Panes.ToList())
                    {
                        if (this.KillContentForPane(pane) && !PaneInfo.IsTransient(((PaneInfo)pane.Tag).PaneType))
                        {
                            this.CreateContentForPane(pane);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Clears the facade and queues removal of every transient entry from Panes. BeginInvoke
        /// does not wait, so the removal may happen after this method returns. Fixed panes keep
        /// their view models until the next SetFacade rebuilds them.
        /// </summary>
        public void ResetFacade()
        {
            _facade = null;
            Dispatcher.BeginInvoke(() =>
            {
                foreach (var pane in Panes.ToList())
                {
                    if (PaneInfo.IsTransient(pane.PaneType))
                    {
                        Panes.Remove(pane);
                    }
                }
            });
        }
        #endregion Facade injection


        /// <summary>
        /// Subscription created by ToggleScriptEditor to the window-closed event. It is non-null
        /// only while the script editor is open, because the handler disposes and clears it itself.
        /// </summary>
        private IDisposable _scriptEditorCloseEvent;

        /// <summary>
        /// Drops the script editor close subscription, disposes the script output view model if it
        /// is disposable, then lets the base class finish.
        /// </summary>
        protected override void OnDispose()
        {
            _scriptEditorCloseEvent?.Dispose();
            (ScriptRunningViewModel as IDisposable)?.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Every docking control passed in gets the tool-window hook, so the floating windows it
        /// creates forward keys and switch the drag cursor. Only the primary control is stored and
        /// wired for layout cleaning, element loading, show, close, compass and active-pane events,
        /// and only the primary control has InitializeLayout run for it.
        /// </summary>
        public void OnDockingLoaded(object dockingControl, bool primaryDockingControl = true)
        {
            var panes = (RadDocking)dockingControl;
            panes.ToolWindowCreated += DockingControlOnToolWindowCreated;
            if (primaryDockingControl)
            {
                _dockingControl = panes;
                _dockingControl.ElementLayoutCleaning += DockingControlOnElementLayoutCleaning;
                _dockingControl.Close += OnPanesClosed;
                _dockingControl.ElementLoaded += DockingControlOnElementLoaded;
                _dockingControl.Show += OnPanesShown;
                _dockingControl.PreviewShowCompass += DockingControlOnPreviewShowCompass;
                _dockingControl.ActivePaneChanged += DockingControlOnActivePaneChanged;

                InitializeLayout();
            }
        }

        #region WpfGraphicsPane focus tracking and related

        /// <summary>
        /// Remembers the active pane's content only when it implements IViewWithGraphics.
        /// Activating a non-graphics pane therefore keeps the last graphics view. A null active
        /// pane yields null through the conditional access and changes nothing.
        /// </summary>
        private void DockingControlOnActivePaneChanged(object sender, ActivePangeChangedEventArgs e)
        {
            var fittableViewFromContent = ((ContentControl)_dockingControl.ActivePane)?.Content as IViewWithGraphics;
            if (fittableViewFromContent != null)
            {
                LastActiveGraphicsView = fittableViewFromContent;
            }
        }
        #endregion WpfGraphicsPane focus tracking and related

        /// <summary>
        /// Decides which compass arrows appear while a pane group is dragged. An arrow shows if at
        /// least one pane in the dragged element may dock at that position. With no target group,
        /// only the four edge indicators are set, judged by CanDockIn with a null target. With a
        /// target group, each target pane is paired with each dragged pane, and one allowed pair is
        /// enough.
        /// </summary>
        private void DockingControlOnPreviewShowCompass(object sender, PreviewShowCompassEventArgs e)
        {
            var draggedElement = (ISplitItem)e.DraggedElement;
            var tgtGroup = e.TargetGroup;
            if (tgtGroup == null)
            {
                e.Compass.IsLeftIndicatorVisible = draggedElement.EnumeratePanes().Any(draggedPane => CanDockIn(draggedPane, null, DockPosition.Left));
                e.Compass.IsTopIndicatorVisible = draggedElement.EnumeratePanes().Any(draggedPane => CanDockIn(draggedPane, null, DockPosition.Top));
                e.Compass.IsRightIndicatorVisible = draggedElement.EnumeratePanes().Any(draggedPane => CanDockIn(draggedPane, null, DockPosition.Right));
                e.Compass.IsBottomIndicatorVisible = draggedElement.EnumeratePanes().Any(draggedPane => CanDockIn(draggedPane, null, DockPosition.Bottom));
            }
            else
            {
                e.Compass.IsCenterIndicatorVisible = tgtGroup.EnumeratePanes().Any(tgtPane => draggedElement.EnumeratePanes().Any(draggedPane => CanDockIn(draggedPane, tgtPane, DockPosition.Center)));
                e.Compass.IsLeftIndicatorVisible = tgtGroup.EnumeratePanes().Any(tgtPane => draggedElement.EnumeratePanes().Any(draggedPane => CanDockIn(draggedPane, tgtPane, DockPosition.Left)));
                e.Compass.IsRightIndicatorVisible = tgtGroup.EnumeratePanes().Any(tgtPane => draggedElement.EnumeratePanes().Any(draggedPane => CanDockIn(draggedPane, tgtPane, DockPosition.Right)));
                e.Compass.IsTopIndicatorVisible = tgtGroup.EnumeratePanes().Any(tgtPane => draggedElement.EnumeratePanes().Any(draggedPane => CanDockIn(draggedPane, tgtPane, DockPosition.Top)));
                e.Compass.IsBottomIndicatorVisible = tgtGroup.EnumeratePanes().Any(tgtPane => draggedElement.EnumeratePanes().Any(draggedPane => CanDockIn(draggedPane, tgtPane, DockPosition.Bottom)));
            }
        }

        /// <summary>
        /// With no target, types whose enum value is greater than Instrument may go on any edge,
        /// while the rest only go left or right. Beside Tools or Instrument, only those two types
        /// may dock, and only above or below. Nothing is tabbed into Graphics. Otherwise Tools and
        /// Instrument may only go left or right of another pane. Example: Tools onto Tree at Top
        /// gives false, Tree onto Tools at Bottom gives false, and Instrument onto Tools at Top
        /// gives true.
        /// </summary>
        private bool CanDockIn(RadPane draggedPane, RadPane targetPane, DockPosition position)
        {
            var draggedType = ((PaneInfo)draggedPane.Tag).PaneType;
            if (targetPane == null)
            {
                return draggedType > PaneType.Instrument || position == DockPosition.Left || position == DockPosition.Right;
            }
            var targetType = ((PaneInfo)targetPane.Tag).PaneType;
            if (targetType == PaneType.Tools || targetType == PaneType.Instrument)
            {
                if (draggedType != PaneType.Tools && draggedType != PaneType.Instrument)
                    return false;
                return position == DockPosition.Top || position == DockPosition.Bottom;
            }
            if (targetType == PaneType.Graphics && position == DockPosition.Center)
                return false;
            return draggedType != PaneType.Tools && draggedType != PaneType.Instrument
                   || (position != DockPosition.Center && position != DockPosition.Top && position != DockPosition.Bottom);
        }

        /// <summary>
        /// Sets up each floating tool window. It gets a fresh GUID as its automation name, forwards
        /// its key events to the owner window, and publishes key previews. The one-way Tag binding
        /// from IsDragging runs WinDragCursorConverter, which switches the mouse cursor while the
        /// window is dragged. The Tag simply receives whatever the converter returns.
        /// </summary>
        private void DockingControlOnToolWindowCreated(object sender, ElementCreatedEventArgs e)
        {
            var window = (ToolWindow)e.CreatedElement;
            AutomationProperties.SetName(window, Guid.NewGuid().ToString());
            window.KeyDown += ToolWindowKeyEvent;
            window.KeyUp += ToolWindowKeyEvent;
            window.PreviewKeyDown += ToolWindowPreviewKeyDownEvent;
            window.PreviewKeyUp += ToolWindowPreviewKeyUpEvent;
            window.SetBinding(FrameworkElement.TagProperty, new Binding
            {
                Mode = BindingMode.OneWay,
                Source = window,
                Path = new PropertyPath("IsDragging", []),
                Converter = new WorkspaceManager.WinDragCursorConverter()
            });
        }

        /// <summary>
        /// Publishes the converted key as a PreviewKeyUp event, then hands the event to the
        /// keyboard service. The second flag is true here and false in the key-down handler.
        /// </summary>
        private static void ToolWindowPreviewKeyUpEvent(object sender, KeyEventArgs e)
        {
            Aggregator.GetEvent<UI.BusinessLogic.PreviewKeyUp>().Publish(KeyboardService.ConvertToKey(e.Key));
            KeyboardService.HandleKeyEvent(e, true, true);
        }

        /// <summary>
        /// Publishes the key-down first. An Alt system key is then marked handled before the
        /// keyboard service sees it, so Alt pressed in a floating window stops routing as handled.
        /// </summary>
        private static void ToolWindowPreviewKeyDownEvent(object sender, KeyEventArgs e)
        {
            Aggregator.GetEvent<UI.BusinessLogic.PreviewKeyDown>().Publish(KeyboardService.ConvertToKey(e.Key));
            if (e.SystemKey == System.Windows.Input.Key.LeftAlt || e.SystemKey == System.Windows.Input.Key.RightAlt)
            {
                e.Handled = true;
            }
            KeyboardService.HandleKeyEvent(e, true, false);
        }

        /// <summary>
        /// Re-raises the key event on the owner of the tool window's parent Window, so keys typed
        /// in a floating pane reach the main window's handlers. This requires the parent to be a
        /// Window with an owner.
        /// </summary>
        private void ToolWindowKeyEvent(object sender, KeyEventArgs e)
        {
            ((Window)((ToolWindow)sender).Parent).Owner.RaiseEvent(e);
        }

        /// <summary>
        /// Runs for each element while a layout is loaded. Every element gets a new GUID automation
        /// name, and elements without a serialization tag stop there. A visible pane that has no
        /// DataContext yet gets its view model built, so hidden panes stay empty until the Show
        /// event.
        /// </summary>
        private void DockingControlOnElementLoaded(object sender, LayoutSerializationEventArgs e)
        {
            AutomationProperties.SetName(e.AffectedElement, Guid.NewGuid().ToString());
            if (e.AffectedElementSerializationTag == null)
            {
                return;
            }
            if (e.AffectedElement is RadPane radPane && !radPane.IsHidden && radPane.DataContext == null)
            {
                CreateContentForPane(radPane);
            }
        }

        /// <summary>
        /// Each pane in e.Panes gets a new view model and view through CreateContentForPane.
        /// </summary>
        private void OnPanesShown(object sender, StateChangeEventArgs e)
        {
            foreach (var pane in e.Panes)
            {
                CreateContentForPane(pane);
            }
        }

        /// <summary>
        /// Renders the matching pane's content into a System.Drawing bitmap. The element is drawn
        /// at 96 DPI in premultiplied BGRA and converted to straight BGRA. Its pixels are then
        /// copied into a locked 32-bit ARGB bitmap, whose byte order in memory is BGRA. The size is
        /// the rendered size rounded to whole pixels; for example, 300.4 by 200.6 gives 300 by 201.
        /// </summary>
        public System.Drawing.Image TakeScreenshotOfPane(PaneType panelType)
        {
            // The first entry of the requested type in Panes is used.
            UIElement toImage = (UIElement)TelerikDockingPaneFactory.PaneForItem(_dockingControl, Panes.FirstOrDefault(p => p.PaneType == panelType)).Content;
            double actualHeight = toImage.RenderSize.Height;
            RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap(Convert.ToInt32(toImage.RenderSize.Width), Convert.ToInt32(actualHeight), 96.0, 96.0, PixelFormats.Pbgra32);
            renderTargetBitmap.Render(toImage);
            FormatConvertedBitmap formatConvertedBitmap = new FormatConvertedBitmap();
            formatConvertedBitmap.BeginInit();
            formatConvertedBitmap.Source = renderTargetBitmap;
            formatConvertedBitmap.DestinationFormat = PixelFormats.Bgra32;
            formatConvertedBitmap.EndInit();
            Bitmap bitmap = new Bitmap(formatConvertedBitmap.PixelWidth, formatConvertedBitmap.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new Rectangle(System.Drawing.Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Int32Rect.Empty copies the whole image. The buffer size is height times stride,
            // which is exactly the locked region.
            formatConvertedBitmap.CopyPixels(System.Windows.Int32Rect.Empty, bitmapData.Scan0, bitmapData.Height * bitmapData.Stride, bitmapData.Stride);
            bitmap.UnlockBits(bitmapData);
            return bitmap;
        }

        /// <summary>
        /// Tears down each closed pane. Panes that never got content are left as they are, because
        /// KillContentForPane returns early for them.
        /// </summary>
        private void OnPanesClosed(object sender, StateChangeEventArgs e)
        {
            foreach (var pane in e.Panes)
            {
                this.KillContentForPane(pane);
            }
        }

        /// <summary>
        /// Maps the pane's type to a view model class and builds it by reflection, with the facade
        /// as its one constructor argument. Each listed class therefore needs a public constructor
        /// accepting that argument and must derive from PaneViewModelBase. The view model becomes
        /// the pane's DataContext and its View the pane content. It is published on the facade, and
        /// may become the last graphics view or the script output view model. A type not listed
        /// throws NotImplementedException.
        /// </summary>
        private void CreateContentForPane(RadPane pane)
        {
            var pi = ((PaneInfo)pane.Tag);
            Type tMake;
            switch (pi.PaneType)
            {
                case PaneType.Tools:
                    tMake = typeof(ToolsViewModel);
                    break;
                case PaneType.Instrument:
                    tMake = typeof(InstrumentTrayViewModel);
                    break;
                case PaneType.Tree:
                    tMake = typeof(TreeViewModel);
                    break;
                case PaneType.Actions:
                    tMake = typeof(PlayListViewModel);
                    break;
                case PaneType.Graphics:
                    tMake = typeof(MainGraphicsViewModel);
                    break;
                case PaneType.Criteria:
                    tMake = typeof(CriteriaPanelViewModel);
                    break;
                case PaneType.Properties:
                    tMake = typeof(PropertyMapViewModel);
                    break;
                case PaneType.CrossSection:
                    tMake = typeof(CrossSectionViewModel);
                    break;
                case PaneType.WatchWindow:
                    tMake = typeof(WatchWindowViewModel);
                    break;
                case PaneType.CriteriaWindow:
                    tMake = typeof(CriteriaWindowViewModel);
                    break;
                case PaneType.Level:
                    tMake = typeof(LevelViewModel);
                    break;
                case PaneType.ScriptRunning:
                    tMake = typeof(ScriptRunningViewModel);
                    break;
                case PaneType.ScriptRecorder:
                    tMake = typeof(ScriptRecorderViewModel);
                    break;
                default:
                    throw new NotImplementedException();
            }
            var vm = (PaneViewModelBase)Activator.CreateInstance(tMake, _facade);
            pane.DataContext = vm;
            pane.Content = vm.View;
            SetFacadePaneAccess(pi.PaneType, vm);
            if (vm.View is IViewWithGraphics graphicsView)
            {
                LastActiveGraphicsView = graphicsView;
            }
            if (vm is ScriptRunningViewModel scriptRunner)
            {
                ScriptRunningViewModel = scriptRunner;
            }
        }

        /// <summary>
        /// Returns false when the pane has no view model, and true after tearing one down. The
        /// facade property is cleared first. Transient panes only lose their Panes entry, on the UI
        /// thread. Fixed panes have their view disposed if it is disposable, its DataContext
        /// cleared, the view model disposed and the pane emptied, so CreateContentForPane can
        /// rebuild it later. Closing either script pane refreshes the project's open-window state.
        /// </summary>
        private bool KillContentForPane(RadPane pane)
        {
            var pi = ((PaneInfo)pane.Tag);
            var vm = (PaneViewModelBase)pane.DataContext;
            if (vm == null)
            {
                return false;
            }
            SetFacadePaneAccess(pi.PaneType, null);

            if (PaneInfo.IsTransient(pi.PaneType))
            {
                Dispatcher.Invoke(() => Panes.Remove(pi));
            }
            else
            {
                (vm.View as IDisposable)?.Dispose();
                vm.View.DataContext = null;
                vm.Dispose();
                pane.DataContext = null;
                pane.Content = null;
            }

            if (pi.PaneType == PaneType.ScriptRunning || pi.PaneType == PaneType.ScriptRecorder)
            {
                Injector.GetInstance<IManageProjectFiles>().UpdateOpenWindowStates();
            }
            return true;
        }

        /// <summary>
        /// Panes without a serialization tag are made floating-dockable, and the cleaning is
        /// cancelled, so loading a layout keeps them instead of removing them.
        /// </summary>
        private void DockingControlOnElementLayoutCleaning(object sender, LayoutSerializationCleaningEventArgs e)
        {
            if (e.AffectedElement is RadPane radPane && e.AffectedElementSerializationTag == null)
            {
                radPane.MakeFloatingDockable();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The script recorder and script output panes start hidden whenever the default layout is
        /// applied, whatever their state in it.
        /// </summary>
        private void ApplyVisibilityToDefaultLayoutToolWindows()
        {
            SetPaneIsHidden(PaneType.ScriptRecorder, isHidden: true);
            SetPaneIsHidden(PaneType.ScriptRunning, isHidden: true);
        }

        /// <summary>
        /// Captures the docking control's current layout as the default first. This must precede
        /// any file load, or the default would include saved changes. It then loads Current.inwc if
        /// present, hides Properties and Criteria, and announces both script panes' visibility. It
        /// turns on command logging when the recorder is visible and refreshes open-window state.
        /// </summary>
        private void InitializeLayout()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                _dockingControl.SaveLayout(stream);
                stream.Flush();
                _defaultLayoutAsBytes = stream.ToArray();
            }
            LoadLayout(File.Exists(CurrentLayoutFileName) ? CurrentLayoutFileName : null, firstTimeStartup: true);
            SetPaneIsHidden(PaneType.Properties, isHidden: true);
            SetPaneIsHidden(PaneType.Criteria, isHidden: true);
            // Published without a visibility change, so listeners learn the starting state of both
            // script panes. FirstOrDefault passes null if an entry is missing.
            Aggregator.GetEvent<UI.BusinessLogic.PaneVisibilityChangedEvent>().Publish(this.Panes.FirstOrDefault(p => p.PaneType == PaneType.ScriptRecorder));
            Aggregator.GetEvent<UI.BusinessLogic.PaneVisibilityChangedEvent>().Publish(this.Panes.FirstOrDefault(p => p.PaneType == PaneType.ScriptRunning));
            if (IsPaneVisible(PaneType.ScriptRecorder))
            {
                UI.BusinessLogic.CommandQueueItem.LogCommands = true;
            }
            Injector.GetInstance<IManageProjectFiles>().UpdateOpenWindowStates();
        }

        /// <summary>
        /// A null file name selects the in-memory default. Because this is not startup, a failure
        /// shows an error message.
        /// </summary>
        public void LoadDefaultLayout()
        {
            LoadLayout(null, firstTimeStartup: false);
        }

        /// <summary>
        /// Runs on the UI thread. It closes entries whose type the pane factory does not serialize,
        /// loads the layout, and saves the result as the current layout. At startup a failure
        /// retries with the default; later it shows an error naming the file, or the default.
        /// Afterwards each entry without a RadPane is removed and re-added to Panes, which raises
        /// collection change notifications for it, and an exception there reloads the default.
        /// Loading the default also hides the script panes.
        /// </summary>
        public void LoadLayout(string fileName, bool firstTimeStartup)
        {
            Dispatcher.Invoke(() =>
            {
                foreach (var pane in Panes.ToList())
                {
                    if (!TelerikDockingPaneFactory.IsPaneTypeSerialized(pane.PaneType))
                    {
                        this.CloseTransientPane(pane.ViewModel);
                    }
                }
                try
                {
                    // The default comes from the bytes captured in InitializeLayout. A named file
                    // is opened read-only and must already exist.
                    using (Stream stream = (fileName == null) ? new MemoryStream(_defaultLayoutAsBytes) : new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        _dockingControl.LoadLayout(stream, true);
                    }
                    // Reached only after a successful load, so the current layout file is
                    // overwritten only with a layout that loaded.
                    SaveCurrentLayout();
                }
                catch
                {
                    if (firstTimeStartup)
                    {
                        LoadLayout(null, true);
                    }
                    else
                    {
                        Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(UI.Localization.Strings.ProblemLoadingWorkspaceTitle, UI.Localization.Strings.WorkspaceFileCouldntBeLoadedHeader, string.Format(UI.Localization.Strings.WorkspaceFileCouldntBeLoadedMessage, fileName ?? UI.Localization.Strings.Default));
                    }
                }
                foreach (var paneInfo in Panes.ToList())
                {
                    var pane = TelerikDockingPaneFactory.PaneForItem(_dockingControl, paneInfo);
                    try
                    {
                        if (pane == null)
                        {
                            Panes.Remove(paneInfo);
                            Panes.Add(paneInfo);
                        }
                    }
                    catch
                    {
                        LoadLayout(null, false);
                    }
                }
                if (fileName == null)
                {
                    ApplyVisibilityToDefaultLayoutToolWindows();
                }
            });
        }

        public void SaveCurrentLayout()
        {
            SaveLayout(null);
        }

        /// <summary>
        /// Does nothing before the docking control is loaded. It writes to the given path, or to
        /// Current.inwc when the path is null, creating the Workspaces folder first, and overwrites
        /// any existing file. A failure, including a custom path in a missing folder, shows an
        /// error naming the path instead of throwing.
        /// </summary>
        public void SaveLayout(string path)
        {
            if (_dockingControl == null)
            {
                return;
            }
            string pathToSave = path ?? CurrentLayoutFileName;
            Dispatcher.Invoke(() =>
            {
                try
                {
                    if (!Directory.Exists(WorkspacesDirectory))
                    {
                        Directory.CreateDirectory(WorkspacesDirectory);
                    }
                    using (FileStream stream = new FileStream(pathToSave, FileMode.Create, FileAccess.Write))
                    {
                        _dockingControl.SaveLayout(stream);
                    }
                }
                catch
                {
                    Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(UI.Localization.Strings.WorkspaceFileCouldntBeSavedTitle, UI.Localization.Strings.WorkspaceFileCouldntBeSavedHeader, string.Format(UI.Localization.Strings.WorkspaceFileCouldntBeSavedMessage, pathToSave));
                }
            });
        }

        /// <summary>
        /// Adds an entry carrying its own view model. For a transient type with a non-null
        /// identifier, an entry whose identifier compares equal with == makes it return false and
        /// add nothing. Non-transient types and null identifiers are added without that check. The
        /// add runs on the UI thread.
        /// </summary>
        public bool AddPane(PaneType paneType, IGarsaliaViewModel vm, object uniqueIdentifier)
        {
            if (uniqueIdentifier != null)
            {
                if (PaneInfo.IsTransient(paneType) && Panes.Any(p => p.UniqueIdentifier == uniqueIdentifier))
                {
                    return false;
                }
            }
            var paneInfo = new PaneInfo(paneType, uniqueIdentifier, vm);
            Dispatcher.Invoke(() => Panes.Add(paneInfo));
            return true;
        }

        /// <summary>
        /// Removes the entry holding this view model, if there is one. If the last graphics view
        /// was that view model's view, it falls back to the main graphics view held by the facade.
        /// </summary>
        public void CloseTransientPane(IGarsaliaViewModel vm)
        {
            var paneInfo = Panes.FirstOrDefault(pi => pi.ViewModel == vm);
            if (paneInfo != null)
            {
                Dispatcher.Invoke(() => Panes.Remove(paneInfo));
            }
            if (LastActiveGraphicsView == (vm as PaneViewModelBase)?.View)
            {
                LastActiveGraphicsView = (IViewWithGraphics)((PaneViewModelBase)(object)_facade.MainGraphicsViewModel).View;
            }
        }

        /// <summary>
        /// Sets the facade property matching the pane type, or clears it when vm is null. Only
        /// Tools, Tree, Criteria, Properties, Actions and Graphics have such a property, and every
        /// other type, Instrument included, is ignored. Each view model must implement the
        /// interface it is cast to.
        /// </summary>
        private void SetFacadePaneAccess(PaneType paneType, PaneViewModelBase vm)
        {
            if (_facade == null)
            {
                return;
            }
            switch (paneType)
            {
                case PaneType.Tools:
                    _facade.ToolsViewModel = (IToolsViewModel)vm;
                    break;
                case PaneType.Tree:
                    _facade.TreeViewModel = (ITreeViewModel)vm;
                    break;
                case PaneType.Criteria:
                    _facade.CriteriaPanelViewModel = (ICriteriaPanelViewModel)vm;
                    break;
                case PaneType.Properties:
                    _facade.PropertyPanelViewModel = (IPropertyMap)vm;
                    break;
                case PaneType.Actions:
                    _facade.PlayListViewModel = (IPlayListViewModel)vm;
                    break;
                case PaneType.Graphics:
                    _facade.MainGraphicsViewModel = (IMainGraphicsViewModel)vm;
                    break;
                case PaneType.Instrument:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Opening also activates the pane. Both this and ClosePanel throw if Panes has no entry of
        /// that type.
        /// </summary>
        public void OpenPanel(PaneType paneType)
        {
            SetPaneIsHidden(paneType, isHidden: false);
        }

        public void ClosePanel(PaneType paneType)
        {
            SetPaneIsHidden(paneType, isHidden: true);
        }

        /// <summary>
        /// Uses the first entry of the type and throws if there is none. On the UI thread it
        /// changes IsHidden only when it differs and activates the pane when showing it. If the
        /// pane was newly shown, it calls CenterToolWindowIfOffscreen on its parent tool window.
        /// PaneVisibilityChangedEvent is published only when the hidden state actually changed,
        /// after the UI work has finished.
        /// </summary>
        private void SetPaneIsHidden(PaneType paneType, bool isHidden)
        {
            var paneInfo = Panes.FirstOrDefault(pi => pi.PaneType == paneType);
            if (paneInfo == null)
            {
                throw new Exception("Attempted to show/hide a panel whose type was not found in the panes collection!");
            }
            var visChanged = false;
            Dispatcher.Invoke(() =>
            {
                RadPane radPane = TelerikDockingPaneFactory.PaneForItem(_dockingControl, paneInfo);
                if (radPane.IsHidden != isHidden)
                {
                    visChanged = true;
                    radPane.IsHidden = isHidden;
                }
                if (!isHidden)
                {
                    radPane.IsActive = true;
                    if (visChanged)
                    {
                        var toolWindow = DockingLogicalTreeHelper.GetParentToolWindow(radPane);
                        if (toolWindow == null)
                        {
                            // Without a parent tool window there is nothing to reposition. The
                            // return leaves only the lambda, so the event below still fires.
                            return;
                        }
                        toolWindow.CenterToolWindowIfOffscreen();
                    }
                }
            });
            if (visChanged)
            {
                Aggregator.GetEvent<UI.BusinessLogic.PaneVisibilityChangedEvent>().Publish(paneInfo);
            }
        }

        /// <summary>
        /// Returns false before the docking control is loaded or when no RadPane exists for the
        /// entry. It throws if Panes has no entry of the type.
        /// </summary>
        public bool IsPaneVisible(PaneType paneType)
        {
            if (_dockingControl == null)
            {
                return false;
            }
            PaneInfo paneInfo = Panes.FirstOrDefault(pi => pi.PaneType == paneType);
            if (paneInfo == null)
            {
                throw new Exception("Tried to ask whether a pane was visible that was not in the Panes collection!");
            }
            return TelerikDockingPaneFactory.PaneForItem(_dockingControl, paneInfo)?.IsHidden == false;
        }

        public bool ScriptEditorShowing => _scriptEditor != null;

        /// <summary>
        /// The open script editor, or null. It is set by ToggleScriptEditor and cleared by the
        /// close handler when a WindowClosedEvent arrives for any IScriptRunner.
        /// </summary>
        private IScriptRunner _scriptEditor;

        /// <summary>
        /// When the editor is closed, this subscribes to window-closed events before creating the
        /// editor, then shows it and refreshes open-window state. When it is open, keepOpen true
        /// leaves it alone and false forces it closed. The field and the subscription are then
        /// cleared by the close handler, not here.
        /// </summary>
        public void ToggleScriptEditor(bool keepOpen)
        {
            if (_scriptEditor == null)
            {
                _scriptEditorCloseEvent = Aggregator.GetEvent<UI.BusinessLogic.WindowClosedEvent>().Subscribe(vm =>
                {
                    if (vm is IScriptRunner)
                    {
                        _scriptEditor = null;
                        _scriptEditorCloseEvent.Dispose();
                        _scriptEditorCloseEvent = null;
                        Injector.GetInstance<IManageProjectFiles>().UpdateOpenWindowStates();
                    }
                });
                _scriptEditor = Injector.GetInstance<IScriptRunner>();
                _scriptEditor.ShowAndForget();
                Injector.GetInstance<IManageProjectFiles>().UpdateOpenWindowStates();
            }
            else if (!keepOpen)
            {
                _scriptEditor.ForceClose();
            }
        }

        /// <summary>
        /// Command logging follows the recorder pane: it is switched on before the pane opens and
        /// off when this method closes it. With the pane visible and keepOpen true, nothing
        /// changes.
        /// </summary>
        public void ToggleScriptRecorder(bool keepOpen)
        {
            if (IsPaneVisible(PaneType.ScriptRecorder))
            {
                if (!keepOpen)
                {
                    UI.BusinessLogic.CommandQueueItem.LogCommands = false;
                    ClosePanel(PaneType.ScriptRecorder);
                }
            }
            else
            {
                UI.BusinessLogic.CommandQueueItem.LogCommands = true;
                OpenPanel(PaneType.ScriptRecorder);
            }
        }

        /// <summary>
        /// Same toggle as the recorder, for the script output pane, without touching command
        /// logging.
        /// </summary>
        public void ToggleScriptOutput(bool keepOpen)
        {
            if (IsPaneVisible(PaneType.ScriptRunning))
            {
                if (!keepOpen)
                {
                    ClosePanel(PaneType.ScriptRunning);
                }
            }
            else
            {
                OpenPanel(PaneType.ScriptRunning);
            }
        }

        /// <summary>
        /// Set each time CreateContentForPane builds a script output view model. OnDispose disposes
        /// the current one.
        /// </summary>
        public IGarsaliaViewModel ScriptRunningViewModel { get; private set; }

        /// <summary>
        /// Used for its side effect. A true IsDragging sets the global mouse override cursor to the
        /// drag cursor, and any other value clears the override. The current override is returned
        /// as the bound Tag value.
        /// </summary>
        private class WinDragCursorConverter : IValueConverter
        {
            /// <summary>
            /// Fetched from the container once, when the class is first used, and shared by every
            /// converter instance.
            /// </summary>
            static readonly System.Windows.Input.Cursor _winDragCursor = (System.Windows.Input.Cursor)IoC.Current.Container.GetInstance<ICursorManager>().GetCursor(SaCursors.WinDrag);

            #region IValueConverter Members

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value is true)
                {
                    // Assigns only when a different cursor is in place, so repeated true values
                    // leave the override untouched.
                    if (!ReferenceEquals(Mouse.OverrideCursor, _winDragCursor))
                        Mouse.OverrideCursor = _winDragCursor;
                }
                else
                {
                    Mouse.OverrideCursor = null;
                }

                return Mouse.OverrideCursor;
            }

            /// <summary>
            /// The Tag binding is one-way, so that binding never calls this.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new System.NotImplementedException();
            }

            #endregion
        }
    }
}
