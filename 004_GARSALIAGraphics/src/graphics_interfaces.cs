namespace GARSALIA.Graphics;

using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.CAD;
using System.Drawing;
using GARSALIA.Geometry;

// a static class that stores our default values to be used by the graphics providers
public static class GraphicDefaults
{
    public const bool DEF_ShowNavAxis = true;
    public const bool DEF_EyeDomeLightingEnabled = true;
    public const bool DEF_ShowProbes = true;
    public const bool DEF_ShowCallouts = true;
    public const bool DEF_ShowFPSMeter = false;
}

public interface IGraphicsProviderControllerFactory
{
    IGraphicsProviderController GetNewInstance();   // this will create a new controller for you.  Normally you'd only do this once per application instance.  Designed for just in time creation of the controller in case you dont need it when not using graphics.
}

/// <summary>
/// Application-wide lifecycle; unitTestForceCleanup lets tests force teardown on shutdown.
/// </summary>
public interface IGraphicsProviderController
{
    void DoGPUSetup(string appName);
    void OnAppStartup();
    void OnAppShutdown(bool unitTestForceCleanup);
}

public interface IGraphicsProviderFactory
{
    /// <summary>
    /// attachPoint and updateLockObj are untyped and depend on the host; the container receives the
    /// provider's callbacks.
    /// </summary>
    IGraphicsProvider GetNewInstance(object attachPoint, IGraphicsContainer container, object updateLockObj);
}

/// <summary>
/// Implemented by a rendering back end; scene changes and user input go back to the host through
/// IGraphicsContainer.
/// </summary>
public interface IGraphicsProvider // travelling up to handle any needed scene alterations driven from functionality from within the base class
{
    // Returns the name GPU detected.
    string GPUName { get; }
    bool IsIntegratedGfx { get; }
    UnitsProfile GraphicsUnitsProfile { get; }
    bool VisualEffectsEnabled { get; set; }
    bool EyeDomeLightingEnabled { get; set; }
    /// <summary>
    /// Separate feature sets for mouse-over, click and box or geometry selection, so each one can
    /// be set up differently.
    /// </summary>
    SelectionModeFeatures MouseOverSelectionModeFeatures { get; set; }
    SelectionModeFeatures MouseClickSelectionModeFeatures { get; set; }
    SelectionModeFeatures GeomSelectionModeFeatures { get; set; }
    /// <summary>
    /// Stored in inches; convert to and from the display units when showing it.
    /// </summary>
    double SelectionProximityInInches { get; set; } // so this can be displayed in the local units... converted from/to graphics units to display units
    bool ShowDiagnostics { get; set; }
    bool ShowNavAxis { get; set; }
    NTransform NavAxisFrame { get; set; }
    bool ShowFPSMeter { get; set; }             // Show a meter telling the current FPS.
    Color BackgroundColor { get; set; }
    DisplayMode DisplayMode { get; set; }
    Color EdgeColor { get; set; }           // color of edges in a mesh or other CAD star tool.
    Color HighlightColor { get; set; }      // used in technical mode or for any kind of highlighting
    Color SelectColor { get; set; }         // kind of a bad name since its more a denotation of being selected.  more like a highlight when an object is selected.
    /// <summary>
    /// A separate property from HighlightColor, though both carry the same comment.
    /// </summary>
    Color HighlectColor { get; set; }       // used in technical mode or for any kind of highlighting
    Color SelectionBoxOutlineColor { get; set; }    // the color of the outline of the selection box displayed by a graphics provider during a selection operation.
    Color SelectionBoxFillColor { get; set; }       // the color of the interior of the selection box displayed by a graphics provider during a selection operation.
    Color PMITextColor { get; set; }        // the color of the PMI text displayed in the scene.
    bool EnablePolySelect { get; set; } // whether to allow polyselect or other multi selection tools to operate in the scene.  These might need to be turned off when your code is doing alterantive scene selection as in Explicit picking mode in Pointrix.
    bool EnableBoxSelect { get; set; }
    bool EnableOrbitOperator { get; set; } // turning this off keeps the camera from moving with mouse up and down along with the mouse left movement
    bool EnableOperators { get; set; } // turning this off turns off all operators
    void SetAttachPoint(object attachPoint);    // so you can change the attach point to another location during runtime... its just a copy and set off the existing one
    /// <summary>
    /// Completes the polygon selection that is in progress; selMethod is passed along with the
    /// result.
    /// </summary>
    void CompleteCurrentPolySelect(GraphicalSelectionMethod selMethod);
    void CancelCurrentPolySelect();    // stop a selection mode midway
    void Init(bool visualEffectsEnabled, UnitsProfile graphicsUnitsProfile);
    void Shutdown();
    void DumpDiagnosticFile(string file);
    void SetPresetView(PresetView pv, bool animate = true, NTransform relativeToFrame = null);
    void SetProjection(Projection p);
    /// <summary>
    /// Returns a camera without applying it; NaN padding leaves the padding choice to the provider.
    /// </summary>
    CameraState GetAutoscaledCamera(NVector3 viewDirection, NVector3 upDirection, List<IGraphicsEntity> entitiesToFit = null, List<Sphere> spheresToFit = null, List<NVector3> ptsToFit = null, double desiredPaddingInWindowUnits = Double.NaN);
    CameraState GetCameraState();
    /// <summary>
    /// A zero transition time means the change is immediate; animationShape can stay null.
    /// </summary>
    void SetCameraState(CameraState cs, double transitionTimeSecs = 0, double[] animationShape = null, bool stopInProgressAnimation = true);
    void StopCameraAnimation();
    void Update();
    void AddFPSSample(double fpsSampleValue);
    void Autoscale(List<IGraphicsEntity> entities = null, List<Sphere> spheres = null, List<NVector3> pts = null, double desiredPaddingInWindowUnits = Double.NaN);
    void LookAt(NVector3 pt, double cameraTransitionTimeSecs);
    /// <summary>
    /// Return type depends on the provider, so callers must cast the object.
    /// </summary>
    object CaptureGraphicsToImage(double scaleFactor = 1.0);    // in GDI/bitmapped mode, this returns a Bitmap object that can be displayed via SetImage() on a picture box or used to GDI draw onto another buffer
    void SetClippingPlanes(IList<Plane> clippingPlanes);
    void RemoveAll();
    /// <summary>
    /// The surface material the provider shades solid entities with.
    /// </summary>
    Material GetMaterial();
    IGraphicsCylinder AddCylinder();
    IGraphicsCircle AddCircle();
    IGraphicsEllipse AddEllipse();
    IGraphicsSphere AddSphere();
    IGraphicsParaboloid AddParaboloid();
    IGraphicsCone AddCone();
    IGraphicsPlane AddPlane();
    IGraphicsLine AddLine();
    IGraphicsPolyLine AddPolyLine();
    IGraphicsSlot AddSlot();
    IGraphicsPoint AddPoint();
    IGraphicsPointCloud AddPointCloud();
    IGraphicsMesh AddMesh();
    IGraphicsCADModel AddCADModel();
    IGraphicsFrame AddFrame();
    IGraphicsText AddText();
    IGraphicsTorus AddTorus();
    IGraphicsArc AddArc();
    IGraphicsCalloutLeaderLine AddCalloutLeaderLine();
    IGraphicsTexturedQuad AddTexturedQuad();
    IGraphicsPolyCylinder AddPolyCylinder();
    IGraphicsSceneObject AddSceneObject();
    IGraphicsSceneObject LoadSceneObjectFromFile(string file);

    // Coordinate transformations
    WindowPos ConvertWorldToWindow(NVector3 worldPt);

    /// <summary>
    /// Nullable result; callers must check for null before use.
    /// </summary>
    WindowRect? ComputeExtent(List<IGraphicsEntity> gfxEntities, List<Sphere> spheres, List<NVector3> pts, CameraState checkAtCameraState = null);
    void DoMouseOverSelectionAtCurrentMousePos();
    void UpdateForColorTheme();
    void UpdateForWindowSizeChanged(uint newWidth, uint newHeight);
    /// <summary>
    /// Carries the full button state along with the button that changed, so the provider can
    /// rebuild drag state from one event.
    /// </summary>
    void HandleMouseEvent(ModifierKeysType modifierKeys, object eventLoc, MouseEventActionType eventAction, MouseButtonType changedMouseButton, int mouseWheelDelta, MouseButtonStateType leftButtonState, MouseButtonStateType middleButtonState, MouseButtonStateType rightButtonState);
    void ForceHardRefresh();
    void SaveGraphicalCADEntitiesAsSceneObjects();
    void DeleteEmptySegments();
}

/// <summary>
/// Host side of a provider; the provider calls these methods for picks, drags, camera requests and
/// mouse events.
/// </summary>
public interface IGraphicsContainer
{
    double DisplayScaleFactor { get; }
    void OnGraphicsFilesDropped(IEnumerable<string> files);
    void OnGraphicsEntityMouseOver(SelectedEntityInfo selEntityInfo, MouseOverEventType mouseOverEventType, Ray selRay);
    void OnGraphicsEntityMouseSelect(SelectedEntityInfo selEntityInfo, GraphicalSelectionMethod selMethod, Ray selRay);
    /// <summary>
    /// selectionRays goes with selEntityInfoList for a multi-entity selection.
    /// </summary>
    void OnGraphicsEntitiesGeomSelect(List<SelectedEntityInfo> selEntityInfoList, GraphicalSelectionMethod selMethod, List<Ray> selectionRays);
    void OnPolySelectPointAdded(WindowPos ptLoc);
    void OnGraphicsEntityDrag(IGraphicsEntity gfx, NVector3 startPosWorld, NVector3 endPosWorld, Ray selRay);
    /// <summary>
    /// Provider asks the host to apply a camera; queuedRequest marks a request that was held back.
    /// </summary>
    void OnNewCameraStateRequestedByProvider(CameraState cs, double transitionTimeSecs = 0, double[] animationShape = null, bool stopInProgressAnimation = true, bool queuedRequest = false);
    void OnPresetViewRequestedByProvider(PresetView pv);
    void OnUpdateRequestedByProvider();
    void OnWindowSizeChanged(uint newWidth, uint newHeight);
    void OnGraphicsMouseEvent(ModifierKeysType modifierKeys, object eventLoc, MouseEventActionType eventAction, MouseButtonType changedMouseButton, int mouseWheelDelta, MouseButtonStateType leftButtonState, MouseButtonStateType middleButtonState, MouseButtonStateType rightButtonState);
    void OnGraphicsCameraChanged();
    /// <summary>
    /// key is untyped and depends on the host.
    /// </summary>
    bool IsKeyPressed(object key, bool exclusive);
    void OnDeleteEmptySegmentsRequestedByProvider();
}
