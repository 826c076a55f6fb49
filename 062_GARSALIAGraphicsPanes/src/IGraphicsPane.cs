/*
 * Defines one rendered scene output that can be shown on one or more viewports, adding per-pane
 * members to the shared add, update, remove and flushing members it inherits. A pane reports its
 * GPU, carries an attach point and an object filter tested through DoesObjectPassFilter, and
 * exposes display settings, colors and selection-mode features. Camera members cover preset views,
 * projection, autoscaling, explicit camera states with optional animation, and world-to-window
 * conversion. The pane also exposes the translator set that turns objects into graphics, and a
 * default GraphicsCanvas wrapper built around the pane itself.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes.Offscreen.UI;
using System.Collections.Generic;
using System.Drawing;

namespace GARSALIA.GraphicsPanes
{
    /// <summary>
    /// Graphics output of a scene (can appear on one or more viewports)
    /// </summary>
    public interface IGraphicsPane : IGraphicsPaneBase
    {
        string GPUName { get; }
        bool IsIntegratedGfx { get; }

        //attachment
        object AttachPoint { get; }

        //object filter
        void SetObjectFilter(IEnumerable<object> obs);
        void AddToObjectFilter(IEnumerable<object> obs);
        void RemoveFromObjectFilter(IEnumerable<object> obs);
        HashSet<object> GetObjectFilter();
        bool DoesObjectPassFilter(object ob);

        //model IO
        object LoadSceneObjectFromFile(string file);
        void SaveGraphicalCADEntitiesAsSceneObjects();

        //view control
        WindowRect? ComputeExtent(List<object> obs, List<Sphere> spheres, List<NVector3> pts, CameraState checkAtCameraState = null);
        void DoMouseOverSelectionAtCurrentMousePos();
        void UpdateForColorTheme();
        void SetAttachPoint(object attachPoint);

        //properties
        UnitsProfile GraphicsUnitsProfile { get; }
        bool VisualEffectsEnabled { get; set; }
        bool EyeDomeLightingEnabled { get; set; }
        SelectionModeFeatures MouseOverSelectionModeFeatures { get; set; }
        SelectionModeFeatures MouseClickSelectionModeFeatures { get; set; }
        SelectionModeFeatures GeomSelectionModeFeatures { get; set; }

        bool ShowDiagnostics { get; set; }
        bool ShowNavAxis { get; set; }
        bool ShowFPSMeter { get; set; }
        Color BackgroundColor { get; set; }
        DisplayMode DisplayMode { get; set; }
        Color EdgeColor { get; set; }
        Color HighlightColor { get; set; }
        Color SelectColor { get; set; }
        Color HighlectColor { get; set; }
        Color SelectionBoxOutlineColor { get; set; }
        Color SelectionBoxFillColor { get; set; }
        Color PMITextColor { get; set; }
        bool EnablePolySelect { get; set; }
        bool EnableBoxSelect { get; set; }
        bool EnableOrbitOperator { get; set; }
        bool EnableOperators { get; set; }

        //poly select support
        void CompleteCurrentPolySelect(GraphicalSelectionMethod selMethod);
        void CancelCurrentPolySelect();

        //accessors
        IGraphicsTranslatorSet TranslatorSet { get; }

        //misc
        void DumpDiagnosticFile(string filePath);

        //snapshot control
        void SetPresetView(PresetView pv, bool animate = true, NTransform relativeToFrame = null);
        void SetProjection(Projection proj);
        /// <summary>
        /// All three fit lists may be null. The padding defaults to NaN, and NaN compares unequal
        /// to every number, itself included, so an implementation must test it with double.IsNaN
        /// rather than ==.
        /// </summary>
        CameraState GetAutoscaledCamera(NVector3 viewDirection, NVector3 upDirection, [CanBeNull] List<object> obsToFit = null, [CanBeNull] List<Sphere> spheresToFit = null, [CanBeNull] List<NVector3> ptsToFit = null, double desiredPaddingInWindowUnits = double.NaN);
        CameraState GetCameraState();
        /// <summary>
        /// When stopInProgressAnimation is left at true, the call asks for a running camera
        /// animation to stop before the new state applies. With the default transition time of 0.0
        /// the state is set without a timed transition.
        /// </summary>
        void SetCameraState(CameraState cs, double transitionTimeSecs = 0.0, double[] animationShape = null, bool stopInProgressAnimation = true);
        void StopCameraAnimation();

        //autoscale
        void AutoScale([CanBeNull] List<object> obs = null, [CanBeNull] List<Sphere> spheres = null, [CanBeNull] List<NVector3> pts = null, double desiredPaddingInWindowUnits = double.NaN);

        void LookAt(NVector3 pt, double cameraTransitionTimeSecs);

        Image CaptureGraphicsToImage(double scaleFactor = 1.0);
        void SetClippingPlanes(IEnumerable<Plane> clippingPlanes);
        /// <summary>
        /// Has the same signature as IGraphicsDirectRequests.ConvertWorldToWindow, but this
        /// interface does not inherit it.
        /// </summary>
        WindowPos ConvertWorldToWindow(NVector3 worldPt);

        /// <summary>Camera fitting that keeps the spherical center.</summary>
        GraphicsCanvas GraphicsCanvas => new GraphicsCanvas(this);
    }
}
