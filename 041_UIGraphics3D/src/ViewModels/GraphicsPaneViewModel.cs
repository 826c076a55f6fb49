/*
 * Backs one 3D graphics pane. It keeps the pane's display options in a settings object and copies
 * them onto the pane. It also turns raw pane events (mouse-over, click, area select, drag, file
 * drop) into calls on the facade's prompting and selection managers. The view model exists before
 * its pane: SetPane attaches the pane later, runs actions queued through AddOnPaneCreatedAction,
 * pushes settings and colors, and only then subscribes to aggregator and app events, so members
 * that touch GraphicsPane expect SetPane to have run. Clicks and area selections meet in
 * ProcessSelect, which in component-edit mode first wraps hits as component selections and sends
 * the rest to ordinary view-model selection. OnDispose releases the subscriptions, the color bar
 * overlay and the pane's registration.
 */
using CommonServiceLocator;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Drawings;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using GARSALIA.Logging;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using System.Diagnostics;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Data.Data;
using UI.Graphics3D.Models;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Graphics3D.ViewModels
{
    /// <summary>
    /// Serves as both the pane container and the pane view model, and passes itself to the fit and
    /// toggle user actions it creates so they can reach its pane and settings.
    /// </summary>
    public class GraphicsPaneViewModel :
        PaneViewModelBase, IGraphicsPaneContainer, UI.Interfaces.Graphics.IGraphicsPaneViewModel
    {
        #region variables/constructor/managers
        /// <summary>
        /// Source of truth for the display options: the property getters below read it, and each
        /// setter writes it before touching the pane. The constructor assigns it before
        /// PlaneCommands or the overlay are built.
        /// </summary>
        private UI.Interfaces.Graphics.IGraphicSettings _graphicSettings;
        /// <summary>
        /// Click tolerance set on the pane in SetPane and restored when component edit ends;
        /// ComponentModeToggled switches to the 0.025-inch value below while component edit is
        /// active.
        /// </summary>
        public const double DefaultGraphicalSelectionProximityInInches = 0.075;
        public const double ComponentGraphicalSelectionProximityInInches = 0.025;
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(GraphicsPaneViewModel));
        /// <summary>
        /// Static, so it is resolved once for the type and shared by every instance; IsKeyPressed
        /// uses it to convert the pane's key object.
        /// </summary>
        private static readonly IKeyboardHelper _keyboardHelper = IoC.GetInstance<IKeyboardHelper>();
        /// <summary>
        /// Created lazily by the EventManager property; OnDispose disposes it only if something
        /// asked for it.
        /// </summary>
        private EventManagerWithParameter<UI.Interfaces.Graphics.GraphicsPaneEvent> _eventManager;
        private UI.Data.Data.IColorBarOverlay _colorBarOverlay;
        /// <summary>
        /// Tokens from SubscribeToGraphicEvents, kept so OnDispose can end each subscription. Under
        /// unit test the dump and color-change tokens stay null because those subscriptions are
        /// skipped, and all of them stay null if SetPane never ran.
        /// </summary>
        private IDisposable _hoopsDumpRequestToken;
        private IDisposable _colorChangeCompleteToken;
        private IDisposable _toggleHudToken;
        private IDisposable _componentModeToggledToken;
        private IDisposable _applicationReadyToken;
        private IDisposable _calloutAutoArrangeModeChangedToken;
        /// <summary>
        /// Actions requested before a pane exists; SetPane runs them in order once and then clears
        /// the list.
        /// </summary>
        private readonly List<Action> _onPaneCreated = new List<Action>();

        /// <summary>
        /// Stores the role, the settings and the optional drawing; passing drawingGraphics makes
        /// InDrawing true, which switches the pane to printing colors. Outside unit tests
        /// GraphicsPane is still null when this finishes, so the constructor only builds the color
        /// bar overlay. It hands the overlay a callback that reads GraphicsPane later instead of
        /// now.
        /// </summary>
        public GraphicsPaneViewModel(IFacade facade, bool filteredPane,
            UI.Interfaces.UI.GraphicViewRole graphicViewRole,
            Interfaces.Graphics.IGraphicSettings graphicSettings,
            DrawingGraphicalBase drawingGraphics = null)
            : base(facade)
        {
            GraphicViewRole = graphicViewRole;
            _drawingGraphics = drawingGraphics;
            FilteredPane = filteredPane;
            _graphicSettings = graphicSettings; // must happen before creating PlaneCommands
            // Under unit test a test double is assigned here, so members that use GraphicsPane
            // work without a call to SetPane.
            if (Globals.InUnitTest)
            {
                GraphicsPane =
                    new GraphicsPaneTestDouble(); // NOTE: Test Double needs to create an instance b/c of converter dependency in unit test SettingBindingTests    
            }

            // The overlay gets IsColorBarTargetInGraphics as its filter, so it can ask whether a
            // colorizable item is currently drawn in this pane.
            ColorBarOverlay = new ColorBarOverlay(this.Facade, graphicSettings,
                IsColorBarTargetInGraphics)
            {
                DrawingGraphicsItem = _drawingGraphics
            };
        }

        /// <summary>
        /// True when any object with graphics in the pane either exposes toCheck as its toy or
        /// supplies it as its colorized output; each check uses == on the returned object, and the
        /// loop stops at the first match.
        /// </summary>
        private bool IsColorBarTargetInGraphics(IHaveColorizableData toCheck)
        {
            var objects = GraphicsPane.GetObjectsWithGraphicsInPane();
            // A null list from the pane counts as no match rather than an error.
            if (objects == null)
            {
                return false;
            }

            foreach (var objectWithCustomColor in objects)
            {
                if (objectWithCustomColor is IExposeToy exposeTm
                    && exposeTm.GetToy() == toCheck)
                {
                    return true;
                }

                if (objectWithCustomColor is IProvideValuesForColorizedOutputVm provideVals
                    && provideVals.GetColorizableOutput() == toCheck)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Null outside unit tests until SetPane assigns the real pane.
        /// </summary>
        public GARSALIA.GraphicsPanes.IGraphicsPane GraphicsPane { get; private set; }

        /// <summary>
        /// Swapping the settings object fires SettingChanged with the new object while the field
        /// still holds the old one. It then raises change notices for the bound options so the UI
        /// rereads them. The new values are not copied to the pane here; PushSettingsToPane does
        /// that.
        /// </summary>
        public Interfaces.Graphics.IGraphicSettings GraphicSettings
        {
            get { return _graphicSettings; }
            set
            {
                // Reference check: assigning the same instance again does nothing, even if its
                // values changed in between.
                if (ReferenceEquals(value, _graphicSettings))
                {
                    return;
                }

                EventManager.Fire(UI.Interfaces.Graphics.GraphicsPaneEvent.SettingChanged, value);
                _graphicSettings = value;
                // raise all property changes
                RaisePropertyChanged(nameof(DisplayMode));
                RaisePropertyChanged(nameof(ProjectionMode));
                RaisePropertyChanged(nameof(ShowNavAxis));
                RaisePropertyChanged(nameof(RelativeToWorkingFrame));
                RaisePropertyChanged(nameof(EyeDomeLightingEnabled));
                RaisePropertyChanged(nameof(ShowFpsMeter));
                RaisePropertyChanged(nameof(ShowProbes));
                RaisePropertyChanged(nameof(ShowCallouts));
                RaisePropertyChanged(nameof(DrawNormals));
                RaisePropertyChanged(nameof(DrawPointLabels));
            }
        }
        public bool FilteredPane { get; }
        public UI.Interfaces.UI.GraphicViewRole GraphicViewRole { get; set; }
        protected DrawingGraphicalBase _drawingGraphics;
        /// <summary>
        /// Set from outside; while true, mouse-over events only record LastMousePoint and skip all
        /// hover handling.
        /// </summary>
        public bool AnyMouseDown { get; set; }
        /// <summary>
        /// Read from the license wrapper on every get; nothing here raises a change notice for it.
        /// </summary>
        public bool ShowDemoWatermark { get => Injector.GetInstance<ILicenseAndAnalyticsWrapper>().DemoLicense; }

        /// <summary>
        /// With a pane present the action runs at once, and a null action is skipped. Without one
        /// the action is queued, null included, and SetPane later runs the queue through ?.Invoke,
        /// which also skips nulls.
        /// </summary>
        public void AddOnPaneCreatedAction(Action onCreated)
        {
            if (GraphicsPane != null)
            {
                if (onCreated != null)
                {
                    onCreated();
                }
            }
            else
            {
                _onPaneCreated.Add(onCreated);
            }
        }
        #endregion

        #region InDrawing-related
        /// <summary>
        /// True only when the constructor received drawing graphics; SetPaneColors then uses the
        /// printing colors, and the theme-change handler skips the callout and toy redraw.
        /// </summary>
        public bool InDrawing { get { return _drawingGraphics != null; } }
        public bool IsForCrossSection { get { return this.GraphicViewRole == UI.Interfaces.UI.GraphicViewRole.CrossSection; } }
        #endregion

        #region Instrument Camera
        /// <summary>
        /// Passes straight through to the instrument manager's camera; the setter raises a change
        /// notice even when the value is unchanged.
        /// </summary>
        public bool InstCameraEnabled
        {
            get { return Facade.InstManager.InstrumentCamera.Enabled; }
            set
            {
                Facade.InstManager.InstrumentCamera.Enabled = value;
                RaisePropertyChanged(nameof(InstCameraEnabled));
            }
        }
        #endregion

        #region Fit All
        /// <summary>
        /// Each get builds a new command object, so every binding read receives a fresh instance;
        /// the same holds for FitSelected and the DelegateCommand properties below.
        /// </summary>
        public ICommand FitAll => new GraphicsFitAllUserAction(Facade, this);
        #endregion

        #region Fit Selected
        public ICommand FitSelected => new GraphicsFitSelectedUserAction(Facade, this);
        #endregion

        #region Commands
        /// <summary>
        /// A null preset is ignored. When RelativeToWorkingFrame is on, the building's working
        /// frame is passed so the preset is oriented to it; otherwise null is passed.
        /// </summary>
        public ICommand SetPresetView => new DelegateCommand<PresetView?>((presetView) =>
        {
            if (!presetView.HasValue)
            {
                return;
            }

            GraphicsPane.SetPresetView(presetView.Value, true, GraphicSettings.RelativeToWorkingFrame ? Facade.Building.Converter.WorkingFrame : null);
        });
        #endregion

        #region Custom Views
        /// <summary>
        /// Applies the saved camera state with an ease-in-out cubic animation function.
        /// </summary>
        public ICommand SetCustomViewCommand => new DelegateCommand<SavedCameraView>((customView) =>
        {
            GraphicsPane.SetCameraState(customView.CamState, .5, AnimationFunction.EaseInOutCubic, true);
        });

        /// <summary>
        /// Recomputed on every read, so it is current only when a change notice makes the UI read
        /// it again.
        /// </summary>
        public bool AreThereCustomSavedViews => Facade.SavedCameraViews.Any();

        /// <summary>
        /// Notifies only while the list holds zero or one view. Those counts cover adding the first
        /// view and removing the last, which are the only changes that flip
        /// AreThereCustomSavedViews.
        /// </summary>
        public void OnSavedViewsChanged()
        {
            if (Facade.SavedCameraViews.Count > 1)
            {
                // if more than one item in list, then WE raised the property changed already...but actually,
                // we should be using some bindable collection class for this!
                return;
            }

            // only thing we need to check is if there should be an extra separator
            RaisePropertyChanged(nameof(AreThereCustomSavedViews));
        }
        #endregion

        #region Display Mode
        /// <summary>
        /// Setter pattern shared by the display options below: ignore an unchanged value, write the
        /// settings object so the getter reflects it, apply the value to the pane, then notify
        /// bindings. Outside unit tests the setters need SetPane to have run, since GraphicsPane is
        /// null before then.
        /// </summary>
        public DisplayMode DisplayMode
        {
            get { return GraphicSettings.DisplayMode; }
            set
            {
                if (value == DisplayMode) { return; }
                GraphicSettings.DisplayMode = value;
                GraphicsPane.DisplayMode = value;
                RaisePropertyChanged(nameof(DisplayMode));
            }
        }
        #endregion

        #region Projection Mode
        public Projection ProjectionMode
        {
            get { return GraphicSettings.ProjectionMode; }
            set
            {
                if (value == ProjectionMode) { return; }
                GraphicSettings.ProjectionMode = value;
                GraphicsPane.SetProjection(value);
                RaisePropertyChanged(nameof(ProjectionMode));
            }
        }
        #endregion

        #region Nav Axis
        public bool ShowNavAxis
        {
            get { return GraphicSettings.ShowNavAxis; }
            set
            {
                if (ShowNavAxis == value)
                {
                    return;
                }

                GraphicSettings.ShowNavAxis = value;
                GraphicsPane.ShowNavAxis = value;
                RaisePropertyChanged(nameof(ShowNavAxis));
            }
        }
        #endregion

        #region Relative to Working Frame
        /// <summary>
        /// Stored only in the settings; the pane is not called, because SetPresetView reads this
        /// flag each time it computes a preset view.
        /// </summary>
        public bool RelativeToWorkingFrame
        {
            get { return GraphicSettings.RelativeToWorkingFrame; }
            set
            {
                if (value == RelativeToWorkingFrame) { return; }
                GraphicSettings.RelativeToWorkingFrame = value;
                RaisePropertyChanged(nameof(RelativeToWorkingFrame));
            }
        }
        #endregion

        #region Eye Dome Lighting
        public bool EyeDomeLightingEnabled
        {
            get { return GraphicSettings.EyeDomeLightingEnabled; }
            set
            {
                if (value == EyeDomeLightingEnabled) { return; }
                GraphicSettings.EyeDomeLightingEnabled = value;
                GraphicsPane.EyeDomeLightingEnabled = value;
                RaisePropertyChanged(nameof(EyeDomeLightingEnabled));
            }
        }
        #endregion

        #region Show FPS Meter
        public bool ShowFpsMeter
        {
            get { return GraphicSettings.ShowFpsMeter; }
            set
            {
                if (value == ShowFpsMeter) { return; }
                GraphicSettings.ShowFpsMeter = value;
                GraphicsPane.ShowFPSMeter = value;
                RaisePropertyChanged(nameof(ShowFpsMeter));
            }
        }
        #endregion

        #region Show Probes
        /// <summary>
        /// Probe visibility has no pane property; after the flag changes, the pane is asked to
        /// update graphics for every instrument toy view model.
        /// </summary>
        public bool ShowProbes
        {
            get { return GraphicSettings.ShowProbes; }
            set
            {
                if (value == ShowProbes) { return; }
                GraphicSettings.ShowProbes = value;
                // refresh graphic for all probe tms in viewer
                var tms = Facade.ViewModelManager.AllToyViewModelsOfType<IInstrumentToyViewModel>();
                GraphicsPane.UpdateGraphicsForObjects(tms);
                RaisePropertyChanged(nameof(ShowProbes));
            }
        }
        #endregion

        #region Show Callouts
        /// <summary>
        /// Creates a layout engine bound to the current pane when auto-arrange is on, keeps an
        /// existing engine, and drops it when the mode is Off. It then marks every callout view
        /// model dirty and requests a scene update so callouts are laid out again. SetPane calls
        /// it, and so does the auto-arrange mode changed event. GraphicSettings must be the
        /// business-logic GraphicSettings class, or the cast throws InvalidCastException.
        /// </summary>
        private void UpdateCalloutAutoArrangeState()
        {
            if (ApplicationSettings.Instance.CalloutAutoArrangeMode == CalloutAutoArrangeMode.Off)
            {
                LayoutEngine = null;
            }
            else if (LayoutEngine == null)
            {
                LayoutEngine = new CalloutLayoutEngine(GraphicsPane);
            }

            ((UI.BusinessLogic.GraphicSettings)GraphicSettings).Callouts.ForEach(vm => vm.Dirty = true);
            GraphicsPane.RequestSceneUpdate();
        }

        /// <summary>
        /// Callouts have no pane switch: the flag is stored, every callout is marked dirty, and a
        /// scene update is requested so they are drawn again against the new value.
        /// </summary>
        public bool ShowCallouts
        {
            get { return GraphicSettings.ShowCallouts; }
            set
            {
                if (value == ShowCallouts) { return; }
                GraphicSettings.ShowCallouts = value;
                RaisePropertyChanged(nameof(ShowCallouts));
                ((UI.BusinessLogic.GraphicSettings)GraphicSettings).Callouts.ForEach(vm => vm.Dirty = true);
                GraphicsPane.RequestSceneUpdate();
            }
        }

        #endregion

        #region Normals
        /// <summary>
        /// Notifies first, then asks the pane to update graphics only for toy view models that
        /// implement IDirectionalToyViewModel.
        /// </summary>
        public bool DrawNormals
        {
            get { return GraphicSettings.DrawNormals; }
            set
            {
                if (value == DrawNormals) { return; }
                GraphicSettings.DrawNormals = value;
                RaisePropertyChanged(nameof(DrawNormals));
                IEnumerable<IToyViewModel> tms = Facade.ViewModelManager.AllToyViewModels.Where<IToyViewModel>(tvm => tvm is IDirectionalToyViewModel);
                GraphicsPane.UpdateGraphicsForObjects(tms);
            }
        }

        /// <summary>
        /// Created on first access and reused for every later read, unlike the command properties
        /// above.
        /// </summary>
        private ToggleDrawDirectionUserAction _toggleDrawNormalsUserAction;

        public ToggleDrawDirectionUserAction ToggleDrawNormalsUserAction =>
            _toggleDrawNormalsUserAction ?? (_toggleDrawNormalsUserAction =
                new ToggleDrawDirectionUserAction(Facade, this));

        /// <summary>
        /// Only point toy view models are redrawn after this flag changes.
        /// </summary>
        public bool DrawPointLabels
        {
            get { return GraphicSettings.DrawPointLabels; }
            set
            {
                if (value == DrawPointLabels)
                {
                    return;
                }

                GraphicSettings.DrawPointLabels = value;
                RaisePropertyChanged(nameof(DrawPointLabels));
                var tms = Facade.ViewModelManager.AllToyViewModelsOfType<PointToyViewModel>();
                GraphicsPane.UpdateGraphicsForObjects(tms);
            }
        }

        private ToggleDrawPointLabelsUserAction _toggleDrawPointLabelsUserAction;

        public ToggleDrawPointLabelsUserAction ToggleDrawPointLabelsUserAction =>
            _toggleDrawPointLabelsUserAction ?? (_toggleDrawPointLabelsUserAction =
                new ToggleDrawPointLabelsUserAction(Facade, this));
        #endregion

        #region Orbit Operator
        /// <summary>
        /// Same write-through pattern as the other options; PushSettingsToPane also copies this
        /// value onto a newly attached pane.
        /// </summary>
        public bool EnableOrbitOperator
        {
            get { return GraphicSettings.EnableOrbitOperator; }
            set
            {
                if (value == EnableOrbitOperator)
                {
                    return;
                }

                GraphicSettings.EnableOrbitOperator = value;
                GraphicsPane.EnableOrbitOperator = value;
                RaisePropertyChanged(nameof(EnableOrbitOperator));
            }
        }
        #endregion

        #region Rotate View 90deg
        /// <summary>
        /// Reads the current camera and multiplies its transform's rotation by a transform built
        /// from (90, 0, 0). It rebuilds the camera from the resulting translation and X and Y axes,
        /// starting from the current state. The result is applied with .5 and a null animation
        /// function.
        /// </summary>
        public ICommand RotateViewNinetyDegrees => new DelegateCommand(() =>
        {
            CameraState cam = GraphicsPane.GetCameraState();

            NTransform camTran = cam.GetCameraTransform();
            var axisAngle = new NTransform(90, 0, 0);
            camTran.MultiplyRot(camTran, axisAngle);
            // magic, probably should be eventing to the graphics pane
            CameraState newCam = CameraState.GetRepositionedCamera(cam,
                camTran.GetTranslation(), camTran.GetXAxis(), camTran.GetYAxis());

            GraphicsPane.SetCameraState(newCam, .5, null, true);
        });
        #endregion

        #region color bar overlay
        /// <summary>
        /// The setter always raises a change notice; OnDispose disposes whatever overlay is stored
        /// here at that time.
        /// </summary>
        public UI.Data.Data.IColorBarOverlay ColorBarOverlay
        {
            get => _colorBarOverlay;
            set
            {
                _colorBarOverlay = value;

                RaisePropertyChanged(nameof(ColorBarOverlay));
            }
        }
        #endregion

        #region Size
        public double Width { get; set; }
        public double Height { get; set; }

        /// <summary>
        /// Order matters here. Queued actions run right after the pane is stored. Then settings and
        /// colors are pushed, the default selection proximity is set, the nav axis is aligned to
        /// the working frame, and callout layout is set up. Subscriptions come last, so events
        /// handled afterward find a configured pane.
        /// </summary>
        public void SetPane(IGraphicsPane gfxPane)
        {
            GraphicsPane = gfxPane;
            // ToList takes a copy, so an action that calls AddOnPaneCreatedAction does not change
            // the list being enumerated; such a call runs at once anyway, because GraphicsPane is
            // already set.
            foreach (var action in _onPaneCreated.ToList())
            {
                action?.Invoke();
            }

            _onPaneCreated.Clear();
            PushSettingsToPane();
            SetPaneColors();
            GraphicsPane.SelectionProximityInInches = DefaultGraphicalSelectionProximityInInches;
            GraphicsPane.SetNavAxisFrame(Facade.Building.Converter.WorkingFrame);
            UpdateCalloutAutoArrangeState();
            SubscribeToGraphicEvents();
        }

        /// <summary>
        /// Copies the stored options onto the pane. The camera is set only when the settings hold a
        /// saved state; otherwise the pane keeps its current camera. Callout, probe, normal and
        /// label flags are not pushed here.
        /// </summary>
        public void PushSettingsToPane()
        {
            GraphicsPane.DisplayMode = GraphicSettings.DisplayMode;
            GraphicsPane.SetProjection(GraphicSettings.ProjectionMode);
            GraphicsPane.ShowNavAxis = GraphicSettings.ShowNavAxis;
            GraphicsPane.EyeDomeLightingEnabled = GraphicSettings.EyeDomeLightingEnabled;
            GraphicsPane.ShowFPSMeter = GraphicSettings.ShowFpsMeter;
            GraphicsPane.EnableOrbitOperator = GraphicSettings.EnableOrbitOperator;
            if (GraphicSettings.CameraState != null)
            {
                GraphicsPane.SetCameraState(GraphicSettings.CameraState);
            }
        }

        public CalloutLayoutEngine LayoutEngine { get; private set; }
        /// <summary>
        /// The region is always stored, but a redraw is requested only when a layout engine exists,
        /// which needs auto-arrange on and SetPane already run.
        /// </summary>
        public void SetAutoArrangeRegion(NRectangle newRegion)
        {
            AutoArrangeRegion = newRegion;
            if (LayoutEngine != null)
            {
                GraphicsPane?.RequestSceneUpdate();
            }
        }

        public NRectangle AutoArrangeRegion { get; private set; } = new NRectangle();

        #endregion

        #region event manager
        /// <summary>
        /// Built on first access with GraphicsPaneEvent.UnitTestEvent passed to its constructor;
        /// the GraphicSettings setter and the mouse handlers fire through it.
        /// </summary>
        public EventManagerWithParameter<UI.Interfaces.Graphics.GraphicsPaneEvent> EventManager =>
            _eventManager ?? (_eventManager =
                new EventManagerWithParameter<UI.Interfaces.Graphics.GraphicsPaneEvent>(UI.Interfaces.Graphics.GraphicsPaneEvent
                    .UnitTestEvent));

        /// <summary>
        /// Tokens are disposed with ?. because some may never have been created. The overlay comes
        /// from the constructor and is disposed without a check. The pane is removed from the pane
        /// manager, and the manager's mouse-over is reset to null.
        /// </summary>
        protected override void OnDispose()
        {
            _eventManager?.Dispose();
            Facade.GraphicsPaneMgr.RemovePane(GraphicsPane);
            _onPaneCreated.Clear();
            ColorBarOverlay.Dispose();
            _hoopsDumpRequestToken?.Dispose();
            _colorChangeCompleteToken?.Dispose();
            _toggleHudToken?.Dispose();
            _componentModeToggledToken?.Dispose();
            _calloutAutoArrangeModeChangedToken?.Dispose();
            _applicationReadyToken?.Dispose();
            Facade.GraphicsPaneMgr.OnMouseoverChanged(null);
            base.OnDispose();
        }

        /// <summary>
        /// The dump and color-theme subscriptions are skipped under unit test. The true argument to
        /// Prism's Subscribe keeps a strong reference to the handler, so those subscriptions last
        /// until their tokens are disposed in OnDispose.
        /// </summary>
        private void SubscribeToGraphicEvents()
        {
            if (!Globals.InUnitTest)
            {
                _hoopsDumpRequestToken = Aggregator.GetEvent<HoopsRequestForDump>().Subscribe((ignore) =>
                {
                    var saveDialog = IoC.GetInstance<ISaveFileService>();
                    // Only a confirmed dialog (true) writes the dump file; cancel, or a null
                    // result, does nothing.
                    saveDialog.DefaultExt = ".hsf*";
                    saveDialog.Filter = "Hoops Diagnostic File (*.hsf)|*.hsf";
                    var result = saveDialog.ShowDialog();
                    if (result == true)
                    {
                        GraphicsPane.DumpDiagnosticFile(saveDialog.FileName);
                    }
                }, ThreadOption.UIThread, true);
                // On a theme change the colors are always reapplied. Outside a drawing every
                // callout is also marked dirty and every toy view model is redrawn, so existing
                // graphics pick up the new theme.
                _colorChangeCompleteToken = Aggregator.GetEvent<ColorThemeChangeComplete>().Subscribe(newColor =>
                {
                    SetPaneColors();
                    if (!InDrawing)
                    {
                        ((UI.BusinessLogic.GraphicSettings)GraphicSettings).Callouts.ForEach(calloutVm =>
                        {
                            calloutVm.Dirty = true;
                        });
                        GraphicsPane.UpdateGraphicsForObjects(Facade.ViewModelManager.AllToyViewModels);
                    }
                }, ThreadOption.UIThread, true);
            }

            // Runs on a background thread and only toggles the pane's diagnostics display.
            _toggleHudToken = Aggregator.GetEvent<HoopsToggleHudDisplay>().Subscribe(val =>
            {
                GraphicsPane.ShowDiagnostics = val;
            }, ThreadOption.BackgroundThread, true);

            // Uses Prism's default Subscribe options, unlike the subscriptions above.
            _componentModeToggledToken = Aggregator.GetEvent<ComponentModeToggled>().Subscribe(o =>
            {
                ComponentModeToggled();
            });

            _calloutAutoArrangeModeChangedToken =
                Aggregator.GetEvent<UI.Settings.CalloutAutoArrangeModeChanged>().Subscribe(UpdateCalloutAutoArrangeState);

            // Registered outside the unit-test check, so OnAppReadyEvent runs in tests as well;
            // the returned token is disposed in OnDispose.
            _applicationReadyToken = Notifier.RegisterAppEvent(
                AppProjectEvent.ApplicationReady, OnAppReadyEvent);
        }

        /// <summary>
        /// In a drawing the background, edge and select colors come from the printing variants. The
        /// highlight, highlect, selection-box and PMI text colors are the same either way.
        /// UpdateForColorTheme is called only after every color is set. Called from SetPane and
        /// from the theme-change handler.
        /// </summary>
        private void SetPaneColors()
        {
            var colorThemeManager = Injector.GetInstance<IColorThemeManager>();
            if (InDrawing == true)
            {
                GraphicsPane.BackgroundColor = colorThemeManager.Graphics3DBackgroundColorForPrinting;
                GraphicsPane.EdgeColor = colorThemeManager.Graphics3DEdgeColorForPrinting;
                GraphicsPane.SelectColor = colorThemeManager.Graphics3DSelectColorForPrinting;
            }
            else
            {
                GraphicsPane.BackgroundColor = colorThemeManager.Graphics3DBackgroundColor;
                GraphicsPane.EdgeColor = colorThemeManager.Graphics3DEdgeColor;
                GraphicsPane.SelectColor = colorThemeManager.Graphics3DSelectColor;
            }

            GraphicsPane.HighlightColor = colorThemeManager.Graphics3DHighlightColor;
            GraphicsPane.HighlectColor = colorThemeManager.Graphics3DHighlectColor;
            GraphicsPane.SelectionBoxFillColor = colorThemeManager.Graphics3DSelectionBoxFillColor;
            GraphicsPane.SelectionBoxOutlineColor = colorThemeManager.Graphics3DSelectionBoxOutlineColor;
            GraphicsPane.PMITextColor = colorThemeManager.Graphics3DPMITextColor;
            GraphicsPane.UpdateForColorTheme();
        }

        /// <summary>
        /// When the pane reports integrated graphics, publishes an 8-second warning toast. In every
        /// case it then requests a scene update with true.
        /// </summary>
        private async Task OnAppReadyEvent(IFacade c)
        {
            if (GraphicsPane.IsIntegratedGfx)
            {
                var payload = new UI.BusinessLogic.ViewModels.Toasts.ShowToastPayload(
                    Strings.IntegratedGraphicsInUse,
                    Strings.IntegratedGraphicsInUseMessage,
                    ToastSeverity.Warning)
                {
                    ToastDuration = TimeSpan.FromSeconds(8)
                };
                Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
            }

            GraphicsPane.RequestSceneUpdate(true);
            return;
        }

        /// <summary>
        /// Example: entering component edit tightens the click tolerance from 0.075 to 0.025
        /// inches, and leaving it restores 0.075.
        /// </summary>
        private void ComponentModeToggled()
        {
            var newProximity = ApplicationRuntimeState.Instance.InComponentEdit ?
            ComponentGraphicalSelectionProximityInInches : DefaultGraphicalSelectionProximityInInches;

            GraphicsPane.SelectionProximityInInches = newProximity;
        }
        #endregion

        #region More properties
        /// <summary>
        /// Read from the runtime state on each access; no change notice is raised here.
        /// </summary>
        public double DisplayScaleFactor => ApplicationRuntimeState.Instance.DisplayScaleFactor;
        #endregion

        #region Events
        #region Drop
        /// <summary>
        /// Passes the dropped paths to the project-file manager unchanged.
        /// </summary>
        public void OnGraphicsPaneFilesDropped(IEnumerable<string> files)
        {
            Injector.GetInstance<IManageProjectFiles>().ImportFiles(files);
        }
        #endregion
        #region mouse events
        /// <summary>
        /// Component selection under the cursor as last reported to the prompting manager. It is
        /// set on Enter, and on Loiter when the target changes, only while prompting is active. It
        /// is cleared on every Exit and lets Loiter send MouseLeave for the previous target.
        /// </summary>
        private IComponentSelection currentMouseOverComponentSelection;

        public IComponentSelection CurrentMouseOverComponentSelection => currentMouseOverComponentSelection;

        /// <summary>
        /// Updated on every mouse-over event, even while a button is down.
        /// </summary>
        public NVector3 LastMousePoint { get; private set; }

        /// <summary>
        /// Each Enter or Loiter tells the pane manager about the hovered object, and Exit clears
        /// it. The prompting manager hears enter, loiter and leave only while prompting is active.
        /// In component edit the hit is wrapped as a component selection. Otherwise the toy's view
        /// model is reported.
        /// </summary>
        public void OnGraphicsPaneObjectMouseOver(SelectedObInfo selObInfo, MouseOverEventType mouseOverEventType, Ray selRay)
        {
            LastMousePoint = selObInfo.SelectionPoint;
            if (AnyMouseDown)
            {
                return;
            }

            var toy = (selObInfo.Ob as IExposeToy)?.GetToy();
            IComponentSelection componentSelectionTarget = null;
            // Outside component edit this stays null, so every branch below falls back to the
            // toy's view model.
            if (ApplicationRuntimeState.Instance.InComponentEdit)
            {
                componentSelectionTarget = WrapComponentSelection(selObInfo, new List<Ray> { selRay });
            }

            var promptMgr = Facade.PromptingManager;
            switch (mouseOverEventType)
            {
                case MouseOverEventType.Enter:
                    {
                        Facade.GraphicsPaneMgr.OnMouseoverChanged(selObInfo);
                        if (promptMgr.PromptingActive)
                        {
                            if (componentSelectionTarget != null)
                            {
                                currentMouseOverComponentSelection = componentSelectionTarget;
                                promptMgr.MouseEnter(componentSelectionTarget, SelectionSource.Graphics);
                            }
                            else
                            {
                                promptMgr.MouseEnter(toy.GetViewModel(Facade), SelectionSource.Graphics);
                            }
                        }
                        EventManager?.Fire(UI.Interfaces.Graphics.GraphicsPaneEvent.MouseEnter, selObInfo);
                    }
                    break;
                // Loiter over a component with no stored entry is promoted to an enter. Loiter
                // over a different component than the stored one becomes a leave for the old
                // target and an enter for the new one. The same component gives a plain loiter.
                case MouseOverEventType.Loiter:
                    {
                        Facade.GraphicsPaneMgr.OnMouseoverChanged(selObInfo);
                        if (promptMgr.PromptingActive)
                        {
                            if (componentSelectionTarget != null)
                            {
                                if (currentMouseOverComponentSelection == null)
                                {
                                    if (!ApplicationRuntimeState.Instance.InComponentEdit)
                                    {
                                        promptMgr.MouseLoiter(toy.GetViewModel(Facade), SelectionSource.Graphics);
                                        return;
                                    }

                                    currentMouseOverComponentSelection = componentSelectionTarget;
                                    promptMgr.MouseEnter(componentSelectionTarget, SelectionSource.Graphics);
                                }
                                else
                                {
                                    if (!currentMouseOverComponentSelection.IsEqual(componentSelectionTarget))
                                    {
                                        // we're still over an part-independent item, but we're hovering over a different one
                                        // leave the last, and enter the new
                                        promptMgr.MouseLeave(currentMouseOverComponentSelection);
                                        currentMouseOverComponentSelection = componentSelectionTarget;
                                        promptMgr.MouseEnter(componentSelectionTarget, SelectionSource.Graphics);
                                    }
                                    else
                                    {
                                        promptMgr.MouseLoiter(componentSelectionTarget, SelectionSource.Graphics);
                                    }
                                }
                            }
                            else
                            {
                                // In object mode a loiter is forwarded only when the active step
                                // is a SelectionStep that opts in through
                                // SendMouseMoveEventsInObjectMode; any other step receives only
                                // enter and leave.
                                SelectionStep step = promptMgr.ActivePrompt.CurrentStep as SelectionStep;
                                if (step != null && step.SendMouseMoveEventsInObjectMode)
                                {
                                    promptMgr.MouseLoiter(toy.GetViewModel(Facade), SelectionSource.Graphics);
                                }
                            }
                        }
                    }
                    break;
                // The stored component selection is cleared first, and the leave is sent for the
                // target wrapped from this exit event.
                case MouseOverEventType.Exit:
                    {
                        Facade.GraphicsPaneMgr.OnMouseoverChanged(null);
                        currentMouseOverComponentSelection = null;
                        if (promptMgr.PromptingActive)
                        {
                            if (componentSelectionTarget != null)
                            {
                                promptMgr.MouseLeave(componentSelectionTarget);
                            }
                            else
                            {
                                promptMgr.MouseLeave(toy.GetViewModel(Facade));
                            }
                        }
                        EventManager?.Fire(UI.Interfaces.Graphics.GraphicsPaneEvent.MouseLeave, selObInfo);
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Event-handler entry for a single click. Left clicks on CAD are logged, right clicks
        /// become a RightClick event, and cloud hits are narrowed to one best point; anything else
        /// goes on to ProcessSelect with a single-item list.
        /// </summary>
        public async void OnGraphicsPaneObjectMouseSelect(SelectedObInfo selObInfo, GraphicalSelectionMethod selMethod, Ray selRay)
        {
            if (selMethod == GraphicalSelectionMethod.LeftClick && selObInfo is SelectedObCADModelInfo cad)
            {
                logger.Debug($"left click on CAD, type={cad.SubEntity.Entity.TypeOfEntity}, path={cad.SubEntity.Entity.EntityPath}");
            }
            // Right clicks do not change selection here. The view model of the toy's first holder
            // is sent in a RightClick event, and processing stops; a hit without a toy fires
            // nothing.
            if (selMethod.RightButton)
            {
                // only can accommodate one selection at a time...
                var rayTarget = (selObInfo.Ob as IExposeToy)?.GetToy();
                if (rayTarget != null)
                {
                    EventManager?.Fire(UI.Interfaces.Graphics.GraphicsPaneEvent.RightClick, rayTarget.GetFirstHolderOfMe().GetViewModel(Facade));
                }
                return;
            }

            // compile all the rays we have to select with
            var selectionRays = new List<Ray> { selRay };

            // --- reason for below code is for selecting points on a cloud from certain angles
            // clouds pass additional ray direction hints for selecting points which are not visible but fall within click proximity
            if (selObInfo is SelectedObCloudPointsInfo clInfo)
            {
                // For a cloud hit the candidate point indices are narrowed by
                // CloudSelection.ReduceToBestPoint, using the camera's X axis. The result is
                // written back into clInfo, so ProcessSelect sees only the reduced set.
                var xAxis = GraphicsPane.GetCameraState().GetCameraTransform().GetXAxis().ToNVector3f();
                var cloudSel = new CloudSelection((selObInfo.Ob as IExposeToy)?.GetToy() as Cloud,
                    clInfo.PointIndices.ToList(), xAxis, selectionRays);
                cloudSel.ReduceToBestPoint();
                clInfo.PointIndices = new HashSet<int>(cloudSel.SelectedIndices);
            }

            await ProcessSelect(new List<SelectedObInfo> { selObInfo }, selMethod, selectionRays);
        }

        /// <summary>
        /// Area selection is ignored when the active prompt step is a SelectionStep that disallows
        /// multiple selection. Otherwise it publishes the poly-select-completed event and processes
        /// the hits with fromGeomSelect set. That makes them add to the selection rather than
        /// toggle it.
        /// </summary>
        public async void OnGraphicsPaneObjectsGeomSelect(List<SelectedObInfo> selObInfoList, GraphicalSelectionMethod selMethod, List<Ray> selectionRays)
        {
            if (Facade.PromptingManager.ActivePrompt?.CurrentStep is SelectionStep step && step.AllowMultipleSelection == false)
            {
                return;
            }

            Aggregator.GetEvent<PolySelectCompleted>().Publish(null);
            // process the selection
            await ProcessSelect(selObInfoList, selMethod, selectionRays, true);
        }

        /// <summary>
        /// The clicked position is not used; only the point-added event is published, with a null
        /// payload.
        /// </summary>
        public void OnGraphicsPanePolySelectPointAdded(WindowPos ptLoc)
        {
            Aggregator.GetEvent<PolySelectPointAdded>().Publish(null);
        }

        public EventHandler SizeChanged { get; set; }

        /// <summary>
        /// Only raises SizeChanged with empty arguments; Width and Height are not changed here.
        /// </summary>
        public void OnGraphicsSizeChanged()
        {
            SizeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Only dimensionable toy view models react: the index and both world positions go to their
        /// label manager, and any other object is ignored.
        /// </summary>
        public void OnGraphicsPaneObjectDrag(object ob, int obIdx, NVector3 startPosWorld, NVector3 endPosWorld, Ray selRay)
        {
            if (ob is IDimensionableToyViewModel vm)
            {
                vm.LabelManager.DragEvent(obIdx, startPosWorld, endPosWorld, selRay);
            }
        }

        /// <summary>
        /// Converts the pane's key object with the shared keyboard helper and asks the global
        /// key-state manager; exclusive is passed through unchanged.
        /// </summary>
        public bool IsKeyPressed(object key, bool exclusive)
        {
            return GraphicsKeyStateManager.IsKeyPressed(_keyboardHelper.ToKey(key), exclusive);
        }

        /// <summary>
        /// Maps one pane hit to a component-level selection by toy type: cloud points, a mesh
        /// vertex, a vector group entry, a CAD sub-entity or a cross-section cut spline. It returns
        /// null when the hit has no toy, the toy is another type, or the needed detail is missing.
        /// Callers read null as "not a component hit".
        /// </summary>
        private IComponentSelection WrapComponentSelection(SelectedObInfo info, List<Ray> selectionRays)
        {
            var toy = (info?.Ob as IExposeToy)?.GetToy();
            switch (toy)
            {
                case Cloud cloud:
                    // A cloud hit must carry SelectedObCloudPointsInfo; the direct cast throws
                    // InvalidCastException otherwise.
                    var clInfo = (SelectedObCloudPointsInfo)info;
                    if (clInfo.PointIndices.Count == 0)
                    {
                        return null;
                    }

                    var indices = clInfo.PointIndices.ToList();
                    if (info.Index == 1)
                    {
                        // map these boundary only indices to the full set
                        indices = cloud.MapBoundaryOnlyIndicesToFullCloudIndices(indices);
                    }

                    // once in a while, the Raycast for a cloud will not return any indices
                    // use this to protect from an exception being thrown
                    var xAxis = GraphicsPane.GetCameraState().GetCameraTransform().GetXAxis().ToNVector3f();
                    var cloudSel = new CloudSelection(cloud, indices,xAxis, selectionRays);
                    // Any exception while reading SelectedPointsInCloudFrame is swallowed, and
                    // control falls through to return null.
                    try
                    {
                        return cloudSel.SelectedPointsInCloudFrame.Any() ? cloudSel : null;
                    }
                    catch
                    {
                    }

                    break;
                case MeshToy mesh:
                    if (info is SelectedObMeshInfo minfo)
                    {
                        return new MeshSelection(mesh, minfo.SelectedVertexIndex, minfo.SelectedVertex,
                            minfo.SelectedFacetComputedNormal, selectionRays);
                    }

                    break;
                case VectorGroupToy group:
                    // info.Index is wrapped as a one-element index list; vector and cut hits need
                    // no further detail, so they never return null here.
                    return new VectorSelection(group, new List<int> {info.Index}, selectionRays);
                case CADToy cadToy:
                    if (info is SelectedObCADModelInfo cad)
                    {
                        return new CadComponentSelection(cadToy, selectionRays, cad);
                    }
                    break;
                case CrossSectionCutToy cutToy:
                    return new CrossSectionCutToySplineSelection(cutToy, info.SelectionPoint, new List<int>{info.Index}, selectionRays);
            }

            return null;
        }

        /// <summary>
        /// A null list does nothing. A left click on empty space (no hits, or no hit with an
        /// object) clears the selection unless Alt is held. In component edit, left clicks and area
        /// selections are first wrapped; wrapped hits go to component selection and are dropped
        /// from the remaining list. The rest reach object selection when component edit is off or a
        /// prompt is active.
        /// </summary>
        private async Task ProcessSelect(List<SelectedObInfo> selObInfoList, GraphicalSelectionMethod selMethod, List<Ray> selectionRays, bool fromGeomSelect = false)
        {
            try
            {
                if (selObInfoList == null)
                {
                    return;
                }

                if (selMethod.LeftButton && (selObInfoList.Count == 0 || selObInfoList.All(s => s.Ob == null)))
                {
                    if (!selMethod.AltKey)
                    {
                        await Facade.SelectionManager.DeselectAll(SelectionSource.Graphics);
                    }

                    return;
                }

                #region component selection

                // A copy is edited so wrapped hits can be removed from it while the loop walks the
                // original list.
                var sOInfoList = new List<SelectedObInfo>(selObInfoList);
                // --- process component selection, if enabled

                if (ApplicationRuntimeState.Instance.InComponentEdit
                    && (selMethod.LeftButton || fromGeomSelect))
                {
                    var componentSelections = new List<IComponentSelection>();
                    foreach (var info in selObInfoList)
                    {
                        var selection = WrapComponentSelection(info, selectionRays);
                        if (selection != null)
                        {
                            componentSelections.Add(selection);
                            sOInfoList.Remove(info);
                        }
                    }

                    // Alt removes the wrapped items, and an area selection adds them. A single
                    // click removes them when the first wrapped item already matches the current
                    // component selection (by IsEqual); otherwise it adds them.
                    if (componentSelections.Any())
                    {
                        if (selMethod.AltKey)
                        {
                            Facade.SelectionManager.RemoveFromComponentSelection(componentSelections,
                                UI.Interfaces.Prompting.SelectionSource.Graphics, selMethod);
                        }
                        else if (fromGeomSelect)
                        {
                            Facade.SelectionManager.AddToComponentSelection(
                                componentSelections, UI.Interfaces.Prompting.SelectionSource.Graphics, selMethod);
                        }
                        else if (Facade.SelectionManager.CurrentComponentSelection
                            .Any(c => c.IsEqual(componentSelections[0])))
                        {
                            // if the mouse click corresponded to an item already selected (i.e., cursor down) then use
                            // remove logic so that multiple items previously selected will be able to be properly deselected. otherwise intercept and set
                            Facade.SelectionManager.RemoveFromComponentSelection(componentSelections, UI.Interfaces.Prompting.SelectionSource.Graphics, selMethod);
                        }
                        else
                        {
                            // must have clicked on "background", so set selection to component
                            Facade.SelectionManager.AddToComponentSelection(componentSelections, UI.Interfaces.Prompting.SelectionSource.Graphics, selMethod);
                        }
                    }
                }

                #endregion component selection

                // In component edit, hits left over from wrapping are selected as objects only
                // while a prompt is active; otherwise they are dropped.
                if ((ApplicationRuntimeState.Instance.InComponentEdit == false) ||
                    Facade.PromptingManager.PromptingActive)
                {
                    var viewModelSelectionTarget = new List<ICubbyViewModel>();
                    foreach (var info in sOInfoList)
                    {
                        // Each hit resolves to the view model of its toy's first holder; hits with
                        // no toy, holder or view model are skipped.
                        var selVm = (info.Ob as IExposeToy)?.GetToy()?.GetFirstHolderOfMe()?.GetViewModel(Facade);
                        if (selVm != null)
                        {
                            viewModelSelectionTarget.Add(selVm);
                        }
                    }

                    // Decisions read only the first target's state. Alt removes every target. A
                    // plain left click on an already selected item removes just that item. A right
                    // button on an unselected item makes it the whole selection. Everything else,
                    // area selections included, adds all targets.
                    if (viewModelSelectionTarget.Any())
                    {
                        if (selMethod.AltKey)
                        {
                            await Facade.SelectionManager.RemoveFromSelection(viewModelSelectionTarget, SelectionSource.Graphics);
                        }
                        else if (!fromGeomSelect && viewModelSelectionTarget[0].IsSelected && selMethod.LeftButton)
                        {
                            await Facade.SelectionManager.RemoveFromSelection(viewModelSelectionTarget[0], SelectionSource.Graphics);
                        }
                        else if (selMethod.RightButton && !viewModelSelectionTarget[0].IsSelected)
                        {
                            await Facade.SelectionManager.SetSelection(viewModelSelectionTarget[0], SelectionSource.Graphics);
                        }
                        else
                        {
                            await Facade.SelectionManager.AddToSelection(viewModelSelectionTarget, SelectionSource.Graphics);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged at debug level and rethrown as an
                // InvalidOperationException whose message is the original stack trace.
                logger.Debug(e.ToString());
                throw new InvalidOperationException(e.StackTrace);
            }
        }

        #endregion
        #endregion
    }
}
