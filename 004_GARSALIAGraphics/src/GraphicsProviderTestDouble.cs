/*
 * Implements IGraphicsProvider without a renderer: settings are auto-properties, commands have
 * empty bodies, and queries return fixed results. Camera queries build a new default CameraState
 * on every call, so a state passed to SetCameraState is never seen by GetCameraState. Each Add
 * method constructs the matching entity double. World-to-window conversion only copies
 * coordinates, so tests get predictable values instead of projected ones.
 */
using System.Collections.Generic;
using System.Drawing;

using GARSALIA.Core;
using GARSALIA.CAD;
using GARSALIA.Geometry;

namespace GARSALIA.Graphics;

internal class GraphicsProviderTestDouble : IGraphicsProvider
{
    /// <summary>
    /// The private setter is never called, so this always reads "unknown".
    /// </summary>
    public string GPUName { get; private set; } = "unknown";

    private object _attachPoint;
    private IGraphicsContainer _container;

    /// <summary>
    /// updateLockObj is accepted but not stored, and nothing here locks on it.
    /// </summary>
    public GraphicsProviderTestDouble(object attachPoint, IGraphicsContainer container, object updateLockObj)
    {
        _attachPoint = attachPoint;
        _container = container;
    }

    public bool IsIntegratedGfx => false;
    /// <summary>
    /// There is no setter and Init ignores its profile argument, so this stays at its type default.
    /// </summary>
    public UnitsProfile GraphicsUnitsProfile { get; }
    public bool VisualEffectsEnabled { get; set; }
    public bool EyeDomeLightingEnabled { get; set; }
    public SelectionModeFeatures MouseOverSelectionModeFeatures { get; set; }
    public SelectionModeFeatures MouseClickSelectionModeFeatures { get; set; }
    public SelectionModeFeatures GeomSelectionModeFeatures { get; set; }
    public double SelectionProximityInInches { get; set; }
    public bool ShowDiagnostics { get; set; }
    public bool ShowNavAxis { get; set; }
    public GARSALIA.Core.NTransform NavAxisFrame { get; set; }
    public bool ShowFPSMeter { get; set; }
    public System.Drawing.Color BackgroundColor { get; set; }
    public DisplayMode DisplayMode { get; set; }
    public System.Drawing.Color EdgeColor { get; set; }
    public System.Drawing.Color HighlightColor { get; set; }
    public System.Drawing.Color SelectColor { get; set; }
    /// <summary>
    /// HighlectColor is stored separately from HighlightColor and SelectColor; setting one leaves
    /// the others unchanged.
    /// </summary>
    public System.Drawing.Color HighlectColor { get; set; }
    public System.Drawing.Color SelectionBoxOutlineColor { get; set; }
    public System.Drawing.Color SelectionBoxFillColor { get; set; }
    public System.Drawing.Color PMITextColor { get; set; }
    public bool EnablePolySelect { get; set; }
    public bool EnableBoxSelect { get; set; }
    public bool EnableOrbitOperator { get; set; }
    public bool EnableOperators { get; set; }

    public void SetAttachPoint(object attachPoint) { }
    public void SetNavCubeText(string xPlus, string xMinus, string yPlus, string yMinus, string zPlus, string zMinus) { }
    public void CompleteCurrentPolySelect(GraphicalSelectionMethod selMethod) { }
    public void CancelCurrentPolySelect() { }
    /// <summary>
    /// Init stores neither argument, so VisualEffectsEnabled and GraphicsUnitsProfile keep whatever
    /// they held before.
    /// </summary>
    public void Init(bool visualEffectsEnabled, GARSALIA.Core.UnitsProfile graphicsUnitsProfile) { }
    public void Shutdown() { }
    /// <summary>
    /// No file is created at the given path.
    /// </summary>
    public void DumpDiagnosticFile(string file) { }
    public void SetPresetView(PresetView pv, bool animate = true, GARSALIA.Core.NTransform relativeToFrame = null) { }
    public void SetProjection(Projection p) { }
    /// <summary>
    /// Returns a fresh default camera on each call (2 by 2 field, position at z = -5), whatever
    /// SetCameraState received.
    /// </summary>
    public CameraState GetCameraState() { return new CameraState(); }
    /// <summary>
    /// Ignores the view and up directions, everything to fit and the padding, including its NaN
    /// default; the result is always a fresh default camera.
    /// </summary>
    public CameraState GetAutoscaledCamera(GARSALIA.Core.NVector3 viewDirection, GARSALIA.Core.NVector3 upDirection, List<IGraphicsEntity> entitiesToFit = null, List<GARSALIA.Geometry.Sphere> spheresToFit = null, List<GARSALIA.Core.NVector3> ptsToFit = null, double desiredPaddingInWindowUnits = double.NaN) { return new CameraState(); }
    /// <summary>
    /// Discards the state and animation arguments. No transition starts, so StopCameraAnimation has
    /// nothing to stop.
    /// </summary>
    public void SetCameraState(CameraState cs, double transitionTimeSecs = 0, double[] animationShape = null, bool stopInProgressAnimation = true) { }
    public void StopCameraAnimation() { }
    public void Update() { }
    public void AddFPSSample(double fpsSampleValue) { }
    public void Autoscale(List<IGraphicsEntity> entities = null, List<GARSALIA.Geometry.Sphere> spheres = null, List<GARSALIA.Core.NVector3> pts = null, double desiredPaddingInWindowUnits = double.NaN) { }
    public void LookAt(GARSALIA.Core.NVector3 pt, double cameraTransitionTimeSecs) { }
    /// <summary>
    /// Returns null for any scale factor, so callers never get an image object.
    /// </summary>
    public object CaptureGraphicsToImage(double scaleFactor = 1.0) { return null; }
    public void SetClippingPlanes(IList<Plane> clippingPlanes) { }
    public void RemoveAll() { }

    /// <summary>
    /// Each Add returns a fresh object that the provider does not track, so RemoveAll and Update
    /// have nothing to act on.
    /// </summary>
    /// <summary>
    /// The one material this provider shades with; every call hands back the same instance.
    /// </summary>
    public Material GetMaterial() { return _material; }
    /// <summary>
    /// Each provider instance owns its own Material, so two providers from the factory never share
    /// one.
    /// </summary>
    private readonly Material _material = new Material();
    /// <summary>
    /// Returned doubles start with every flag false and other properties at their type defaults,
    /// except where a class sets an initializer (Slot starts Round, Mesh starts lit). Callers must
    /// set anything they later read back.
    /// </summary>
    public IGraphicsCylinder AddCylinder() { return new GraphicsCylinderTestDouble(); }
    public IGraphicsCircle AddCircle() { return new GraphicsCircleTestDouble(); }
    public IGraphicsEllipse AddEllipse() { return new GraphicsEllipseTestDouble(); }
    public IGraphicsSphere AddSphere() { return new GraphicsSphereTestDouble(); }
    public IGraphicsParaboloid AddParaboloid() { return new GraphicsParaboloidTestDouble(); }
    public IGraphicsCone AddCone() { return new GraphicsConeTestDouble(); }
    public IGraphicsPlane AddPlane() { return new GraphicsPlaneTestDouble(); }
    public IGraphicsLine AddLine() { return new GraphicsLineTestDouble(); }
    public IGraphicsPolyLine AddPolyLine() { return new GraphicsPolyLineTestDouble(); }
    public IGraphicsSlot AddSlot() { return new GraphicsSlotTestDouble(); }
    public IGraphicsPoint AddPoint() { return new GraphicsPointTestDouble(); }
    public IGraphicsPointCloud AddPointCloud() { return new GraphicsPointCloudTestDouble(); }
    public IGraphicsMesh AddMesh() { return new GraphicsMeshTestDouble(); }
    public IGraphicsCADModel AddCADModel() { return new GraphicsCADModelTestDouble(); }
    public IGraphicsFrame AddFrame() { return new GraphicsFrameTestDouble(); }
    public IGraphicsText AddText() { return new GraphicsTextTestDouble(); }
    public IGraphicsTorus AddTorus() { return new GraphicsTorusTestDouble(); }
    public IGraphicsArc AddArc() { return new GraphicsArcTestDouble(); }
    public IGraphicsCalloutLeaderLine AddCalloutLeaderLine() { return new GraphicsCalloutLeaderLineTestDouble(); }
    public IGraphicsTexturedQuad AddTexturedQuad() { return new GraphicsTexturedQuadTestDouble(); }
    public IGraphicsPolyCylinder AddPolyCylinder() { return new GraphicsPolyCylinderTestDouble(); }
    public IGraphicsSceneObject AddSceneObject() { return new GraphicsSceneObjectTestDouble(); }
    /// <summary>
    /// The file is never opened; the result is an empty scene object like AddSceneObject gives,
    /// with Data unset.
    /// </summary>
    public IGraphicsSceneObject LoadSceneObjectFromFile(string file) { return new GraphicsSceneObjectTestDouble(); }
    /// <summary>
    /// Copies x and y as floats and drops z, with no camera projection. Example: world (3.5, -2,
    /// 10) gives window (3.5, -2).
    /// </summary>
    public WindowPos ConvertWorldToWindow(GARSALIA.Core.NVector3 worldPt) { return new WindowPos() { x = (float)worldPt.x, y = (float)worldPt.y }; }
    /// <summary>
    /// Returns null whatever entities, spheres, points or camera state are passed, so callers
    /// receive no rectangle.
    /// </summary>
    public WindowRect? ComputeExtent(List<IGraphicsEntity> gfxEntities, List<GARSALIA.Geometry.Sphere> spheres, List<GARSALIA.Core.NVector3> pts, CameraState checkAtCameraState = null) { return null; }
    public void DoMouseOverSelectionAtCurrentMousePos() { }
    public void UpdateForColorTheme() { }
    public void UpdateForWindowSizeChanged(uint newWidth, uint newHeight) { }
    /// <summary>
    /// Mouse input is dropped, so no selection, highlight or camera change follows any event.
    /// </summary>
    public void HandleMouseEvent(ModifierKeysType modifierKeys, object eventLoc, MouseEventActionType eventAction, MouseButtonType changedMouseButton, int mouseWheelDelta, MouseButtonStateType leftButtonState, MouseButtonStateType middleButtonState, MouseButtonStateType rightButtonState) { }
    public void ForceHardRefresh() { }
    public void SaveGraphicalCADEntitiesAsSceneObjects() { }
    public void DeleteEmptySegments() { }
}
