/*
 * Request objects that each carry out one operation against a GraphicsPane: changing or querying
 * its graphics provider, or building and tearing down the graphics entities it tracks for model
 * objects. Batch requests hold a sequence of objects and expand into one per-object request per
 * object when enqueued, applying the pane's object filter as they go. Per-object requests find the
 * object's translator through the pane's translator set and hand it the pane's provider and the
 * object's tracked entity set. Query requests store their answer in a Result property for the
 * caller to read after ProcessRequest has run, and each constructor states through
 * RequiresSceneUpdate whether the request changes the scene.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Composition;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

namespace GARSALIA.GraphicsPanes
{

    internal class UpdateGraphicsForObjectRequest : ActionRequest
    {
        public object? Ob { get; set; }
        public int UpdateLevel { get; set; }

        /// <summary>
        /// Each instance takes its own logger from the shared factory under this class name.
        /// </summary>
        readonly ILogIt logger = LogItFactory.Instance.GetLogger("UpdateGraphicsForObjectRequest");
        public UpdateGraphicsForObjectRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }

        public override string ToString()
        {
            string rv = base.ToString();
            return rv + $", {Ob?.GetType().Name ?? "null"}, UpdateLevel={UpdateLevel}";
        }

        public override bool DoesRequestPassObjectFilter()
        {
            return Pane.DoesObjectPassFilter(Ob);
        }

        /// <summary>
        /// Only objects that already have tracked graphics are updated; an untracked object is
        /// skipped, so an update never creates graphics.
        /// </summary>
        public override void ProcessRequest()
        {
            if (Ob == null)
            {
                logger.Error("object is null");
                return;
            }
            if (!Pane.IsObjectInGraphicsEntityTracker(Ob))
                return; //nothing to do, we don't even have a graphic for it        

            // A null translator means the translator set has none for this object, and the request
            // ends without touching the pane.
            var t = Pane.TranslatorSet.GetTranslatorForObject(Ob);
            if (t == null)
                return;

            // The entity set is passed to the translator, which fills or changes it through the
            // pane's graphics provider.
            var gg = Pane.GetOrAddTrackedGraphicsEntitiesForObject(Ob);
            try
            {
                t.OnUpdateObjectRequest(Ob, UpdateLevel, Pane.GraphicsProvider, gg);
            }
            catch (Exception ex)
            {
                // After logging, each entity in the set is removed one at a time, and a failure
                // removing one is swallowed so the rest are still attempted; the set itself stays
                // tracked on the pane.
                logger.Error("!!Exception in Graphics Translator: " + ex.Message);
                foreach (IGraphicsEntity g in gg.GetAllEntities())
                    try
                    {
                        g.Remove();
                    }
                    catch
                    {
                    }
            }
        }
    }

    internal class AddGraphicsForObjectRequest : ActionRequest
    {
        public object? Ob { get; set; }
        readonly ILogIt logger = LogItFactory.Instance.GetLogger("AddGraphicsForObjectRequest");
        public AddGraphicsForObjectRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }
        public override string ToString()
        {
            string rv = base.ToString();
            return rv + ", " + (Ob?.GetType().Name ?? "null");
        }

        public override bool DoesRequestPassObjectFilter()
        {
            return Pane.DoesObjectPassFilter(Ob);
        }

        /// <summary>
        /// Unlike the update request there is no tracker check:
        /// GetOrAddTrackedGraphicsEntitiesForObject creates the tracked set when the object has
        /// none.
        /// </summary>
        public override void ProcessRequest()
        {
            if (Ob == null)
            {
                logger.Error("object is null");
                return;
            }

            var t = Pane.TranslatorSet.GetTranslatorForObject(Ob);
            if (t == null)
                return;

            var gg = Pane.GetOrAddTrackedGraphicsEntitiesForObject(Ob);
            try
            {
                // Adding goes through the same translator entry point as updating, with the fixed
                // level 999 instead of a caller-supplied one.
                t.OnUpdateObjectRequest(Ob, 999, Pane.GraphicsProvider, gg);
            }
            catch (Exception ex)
            {
                // On a translator exception, any entities it managed to create are removed one by
                // one, ignoring errors from each removal.
                logger.Error("!!Exception in Graphics Translator: " + ex.Message);
                foreach (var eg in gg.GetAllEntities())
                    try
                    {
                        eg.Remove();
                    }
                    catch
                    {
                    }
            }
        }
    }

    internal class AppendMeshRequest : ActionRequest
    {
        public object? MeshObj { get; set; }
        public NMesh ToAppend { get; set; }

        public AppendMeshRequest(GraphicsPane p) : base(p)
        {
        }

        /// <summary>
        /// Does nothing unless the object is non-null, already tracked, and its translator
        /// implements IGraphicsMeshTranslator; the mesh is then appended to the object's existing
        /// entity set.
        /// </summary>
        public override void ProcessRequest()
        {
            if (MeshObj == null)
                return;
            if (!Pane.IsObjectInGraphicsEntityTracker(MeshObj))
                return;

            var mt = Pane.TranslatorSet.GetTranslatorForObject(MeshObj) as IGraphicsMeshTranslator;
            if (mt == null)
                return;

            var gg = Pane.GetOrAddTrackedGraphicsEntitiesForObject(MeshObj);
            mt.OnMeshAppendRequest(MeshObj, ToAppend, Pane.GraphicsProvider, gg);
        }
    }

    internal class RemoveGraphicsForObjectRequest : ActionRequest
    {
        public object? Ob { get; set; }
        public bool RemoveFromFilter { get; set; }
        public RemoveGraphicsForObjectRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
            RemoveFromFilter = true; //set to false for update requests to not lose the filter pass-ness
        }

        public override string ToString()
        {
            string rv = base.ToString();
            return rv + ", " + (Ob?.GetType().Name ?? "null");
        }

        /// <summary>
        /// Works on any object, tracked or not: every entity in its set is removed from the
        /// provider before the pane drops its tracking entry.
        /// </summary>
        public override void ProcessRequest()
        {
            if (Ob == null)
                return; //nothing to do

            GraphicsEntitySet? gg = Pane.GetOrAddTrackedGraphicsEntitiesForObject(Ob);
            if (gg != null)
            {
                foreach (IGraphicsEntity g in gg.GetAllEntities())
                    g.Remove();
                Pane.ClearTrackedGraphicsEntitiesForObject(Ob);
            }
            // The object is passed as a one-element array because the pane's filter removal takes
            // a collection.
            if (RemoveFromFilter)
                Pane.RemoveFromObjectFilterInternal(new[] { Ob });
        }
    }

    internal class RemoveAndUpdateGraphicsForObject : ActionRequest
    {
        public object? Ob { get; set; }
        public int UpdateLevel { get; set; }
        readonly ILogIt logger = LogItFactory.Instance.GetLogger("RemoveAndUpdateGraphicsForObject");
        public RemoveAndUpdateGraphicsForObject(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }

        public override string ToString()
        {
            var rv = base.ToString();
            return rv + $", {Ob?.GetType().Name ?? "null"}, UpdateLevel={UpdateLevel}";
        }

        public override bool DoesRequestPassObjectFilter()
        {
            return Pane.DoesObjectPassFilter(Ob);
        }

        /// <summary>
        /// Runs a removal and an add directly within this request instead of queueing them, so no
        /// other request can run between the two steps.
        /// </summary>
        public override void ProcessRequest()
        {
            if (Ob == null)
            {
                logger.Error("object is null");
                return;
            }
            // The removal runs first so the tracked entity set is cleared before the add rebuilds
            // it; the add then gets an empty set from GetOrAddTrackedGraphicsEntitiesForObject.
            RemoveGraphicsForObjectRequest r = new RemoveGraphicsForObjectRequest(Pane) { Ob = Ob, RemoveFromFilter = false };
            AddGraphicsForObjectRequest a = new AddGraphicsForObjectRequest(Pane) { Ob = Ob };
            r.ProcessRequest();
            a.ProcessRequest();
        }
    }

    internal class UpdateGraphicsForObjectsRequest : BatchOfObjectsRequest
    {
        public int UpdateLevel { get; set; }
        public UpdateGraphicsForObjectsRequest(GraphicsPane p) : base(p)
        {
        }

        public override string ToString()
        {
            return base.ToString() + $", UpdateLevel={UpdateLevel}";
        }

        /// <summary>
        /// This is an iterator, so each filter check runs when the sequence is enumerated, not when
        /// the batch is built; objects failing the filter produce no request, and each request
        /// carries the batch's UpdateLevel.
        /// </summary>
        public override IEnumerable<RequestBase> GetRequests()
        {
            foreach (var ob in Obs)
            {
                if (!Pane.DoesObjectPassFilter(ob))
                    continue;
                UpdateGraphicsForObjectRequest req = new UpdateGraphicsForObjectRequest(Pane) { Ob = ob, UpdateLevel = UpdateLevel };
                yield return req;
            }
        }
    }

    internal class AddGraphicsForObjectsRequest : BatchOfObjectsRequest
    {
        public AddGraphicsForObjectsRequest(GraphicsPane p) : base(p)
        {
        }

        /// <summary>
        /// Yields one add request per object that passes the pane's filter at enumeration time.
        /// </summary>
        public override IEnumerable<RequestBase> GetRequests()
        {
            foreach (object ob in Obs)
            {
                if (!Pane.DoesObjectPassFilter(ob))
                    continue;
                AddGraphicsForObjectRequest req = new AddGraphicsForObjectRequest(Pane) { Ob = ob };
                yield return req;
            }
        }
    }

    internal class RemoveGraphicsForObjectsRequest : BatchOfObjectsRequest
    {
        public RemoveGraphicsForObjectsRequest(GraphicsPane p) : base(p)
        {
        }

        public override bool DoesRequestPassObjectFilter()
        {
            //if a removal request comes in for filtered out objects, 
            //we still want it to execute.  all filtering happens at the
            //individual object level, not the batch level
            return true;
        }

        /// <summary>
        /// No filter check here: every object in the batch gets a removal request, so graphics for
        /// filtered-out objects can still be removed.
        /// </summary>
        public override IEnumerable<RequestBase> GetRequests()
        {
            foreach (object ob in Obs)
            {
                RemoveGraphicsForObjectRequest req = new RemoveGraphicsForObjectRequest(Pane) { Ob = ob };
                yield return req;
            }
        }
    }

    internal class RemoveAndUpdateGraphicsForObjects : BatchOfObjectsRequest
    {
        public int UpdateLevel { get; set; }
        public RemoveAndUpdateGraphicsForObjects(GraphicsPane p) : base(p)
        {
        }

        public override string ToString()
        {
            return base.ToString() + $", UpdateLevel={UpdateLevel}";
        }

        public override IEnumerable<RequestBase> GetRequests()
        {
            foreach (object ob in Obs)
            {
                if (!Pane.DoesObjectPassFilter(ob))
                    continue;
                RemoveAndUpdateGraphicsForObject req = new RemoveAndUpdateGraphicsForObject(Pane) { Ob = ob, UpdateLevel = UpdateLevel };
                yield return req;
            }
        }
    }

    /// <summary>
    /// Base for requests that hold a sequence of objects and are expanded into per-object requests
    /// instead of doing work themselves.
    /// </summary>
    internal abstract class BatchOfObjectsRequest : RequestBase
    {
        public abstract IEnumerable<RequestBase> GetRequests();
        public IEnumerable<object>? Obs { get; set; }

        public BatchOfObjectsRequest(GraphicsPane p) : base(p)
        {
        }

        /// <summary>
        /// Count() walks the sequence; a null Obs reports 0.
        /// </summary>
        public override string ToString()
        {
            string rv = base.ToString();
            return rv + $", {Obs?.Count() ?? 0} obs";
        }
        /// <summary>
        /// True when at least one object passes the pane's filter, so an empty Obs gives false.
        /// </summary>
        public override bool DoesRequestPassObjectFilter()
        {
            return Obs!.Any(Pane.DoesObjectPassFilter);
        }
        /// <summary>
        /// The batch itself is never queued: what goes into the queue is the sequence of per-object
        /// requests from GetRequests.
        /// </summary>
        public override void Enqueue(NQueue<RequestBase> q)
        {
            q.Enqueue(GetRequests());
        }
        /// <summary>
        /// Left empty because all the work is done by the per-object requests produced by
        /// GetRequests.
        /// </summary>
        public override void ProcessRequest()
        {
        }
    }

    internal abstract class ActionRequest : RequestBase
    {
        public ActionRequest(GraphicsPane p) : base(p)
        {
        }
    }

    internal class RemoveAllGraphicsRequest : FuncRequest
    {
        public RemoveAllGraphicsRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }

        /// <summary>
        /// Provider graphics are removed first and the pane's tracker is then cleared, so no
        /// tracked entry is left pointing at removed entities.
        /// </summary>
        public override void ProcessRequest()
        {
            Pane.GraphicsProvider.RemoveAll();
            Pane.ClearTrackedGraphicsEntities();
        }
    }

    internal class SetCameraStateRequest : ActionRequest
    {
        public CameraState CS { get; set; }
        public double TransitionTimeSecs { get; set; }
        public double[]? AnimationShape { get; set; }
        public bool StopInProgressAnimation { get; set; }
        public SetCameraStateRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }
        public override string ToString()
        {
            string rv = base.ToString();
            // Reports the transition time and the number of animation steps, using 0 when
            // AnimationShape is null.
            return rv + $", TTS={TransitionTimeSecs}, {AnimationShape?.Length ?? 0} animation steps";
        }
        public override void ProcessRequest()
        {
            Pane.GraphicsProvider.SetCameraState(CS, TransitionTimeSecs, AnimationShape, StopInProgressAnimation);
        }
    }

    internal class SceneUpdateRequest : ActionRequest
    {
        public bool ForceHardRefresh { get; set; }
        public SceneUpdateRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }
        /// <summary>
        /// Only a hard refresh calls the provider; otherwise the request does nothing itself and
        /// carries only its RequiresSceneUpdate flag.
        /// </summary>
        public override void ProcessRequest()
        {
            if (ForceHardRefresh)
                Pane.GraphicsProvider.ForceHardRefresh();
        }
    }

    internal class UpdateRequest : ActionRequest
    {
        //not much to do since RequiresSceneUpdate should always be true
        public UpdateRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }
        public override void ProcessRequest()
        {
            //do nothing.
        }
    }

    internal class UpdateForColorThemeRequest : ActionRequest
    {
        public UpdateForColorThemeRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }
        public override void ProcessRequest()
        {
            Pane.GraphicsProvider.UpdateForColorTheme();
        }
    }

    internal class AutoScaleRequest : ActionRequest
    {
        public List<object>? Obs { get; set; }
        public List<Sphere>? Spheres { get; set; }
        public List<NVector3>? Points { get; set; }
        public double DesiredPaddingInWindowUnits { get; set; } 
        public override string ToString()
        {
            var rv = base.ToString();
            return rv + $", {Obs?.Count ?? 0} obs, {Spheres?.Count ?? 0} spheres, {Points?.Count ?? 0} points, DesiredPaddingInWindowUnits={DesiredPaddingInWindowUnits}";
        }
        public AutoScaleRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true; //certainly meets that critiera
        }
        /// <summary>
        /// Model objects are first turned into their graphics entities with the Autoscale reason,
        /// then passed to the provider with the spheres, points and padding as given.
        /// </summary>
        public override void ProcessRequest()
        {
            var provider = Pane.GraphicsProvider;
            List<IGraphicsEntity> entities = GetGraphicsForObjects(Obs, GetGraphicsForObjectsReason.Autoscale);
            provider.Autoscale(entities, Spheres, Points, DesiredPaddingInWindowUnits);
        }
    }

    internal class LookAtRequest : ActionRequest
    {
        public NVector3 Pt { get; set; }
        public double CameraTransitionTimeSecs { get; set; }
        public LookAtRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }
        public override string ToString()
        {
            var rv = base.ToString();
            return rv + $", Pt={Pt.x},{Pt.y},{Pt.z}";
        }
        public override void ProcessRequest()
        {
            // The camera is pointed at Pt, moving over CameraTransitionTimeSecs.
            Pane.GraphicsProvider.LookAt(Pt, CameraTransitionTimeSecs);
        }
    }

    internal class DumpDiagnosticFileRequest : ActionRequest
    {
        public string? FilePath { get; set; }

        public override string ToString()
        {
            return base.ToString() + ", FilePath=" + FilePath;
        }

        public DumpDiagnosticFileRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false;
        }
        public override void ProcessRequest()
        {
            // FilePath goes to the provider as given, including when it is null.
            Pane.GraphicsProvider.DumpDiagnosticFile(FilePath);
        }
    }
    internal class DeleteEmptySegmentsRequest : ActionRequest
    {
        public DeleteEmptySegmentsRequest(GraphicsPane p) : base(p)
        {
        }
        public override void ProcessRequest()
        {
            Pane.GraphicsProvider.DeleteEmptySegments();
        }
    }

    internal class SetClippingPlanesRequest : ActionRequest
    {
        public IEnumerable<Plane>? ClippingPlanes { get; set; }

        public SetClippingPlanesRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }
        public override string ToString()
        {
            var rv = base.ToString();
            return rv + $", {ClippingPlanes?.Count() ?? 0} planes";
        }
        /// <summary>
        /// The plane sequence is turned into a list at processing time; a null ClippingPlanes
        /// reaches the provider as null.
        /// </summary>
        public override void ProcessRequest()
        {
            List<Plane>? plns = ClippingPlanes?.ToList();
            Pane.GraphicsProvider.SetClippingPlanes(plns);
        }
    }

    internal class PauseGraphicalUpdatesRequest : FuncRequest
    {
        public PauseGraphicalUpdatesRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false;
        }

        public override void ProcessRequest()
        {
            // Calls the pane's inner pause method, which the request queue runs as an ordinary
            // request.
            Pane.InnerPauseGraphicalUpdates();
        }
    }

    internal class ResumeGraphicalUpdatesRequest : ActionRequest
    {
        public ResumeGraphicalUpdatesRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }

        public override void ProcessRequest()
        {
            // Calls the pane's inner resume method; this request sets RequiresSceneUpdate to true,
            // while the pause request sets it to false.
            Pane.InnerResumeGraphicalUpdates();
        }
    }

    internal class ComputeExtentRequest : FuncRequest
    {
        public List<object>? Obs { get; set; } 
        public List<Sphere>? Spheres { get; set; } 
        public List<NVector3>? Points { get; set; } 
        public CameraState CheckAtCameraState { get; set; }
        public WindowRect? Result { get; set; }

        public ComputeExtentRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false;
        }
        /// <summary>
        /// Uses the same object-to-entity lookup as autoscaling, but only measures: the extent at
        /// CheckAtCameraState is stored in Result and the camera is not changed.
        /// </summary>
        public override void ProcessRequest()
        {
            List<IGraphicsEntity> entities = GetGraphicsForObjects(Obs, GetGraphicsForObjectsReason.Autoscale);
            Result = Pane.GraphicsProvider.ComputeExtent(entities, Spheres, Points, CheckAtCameraState);
        }
    }

    internal class ConvertWorldToWindowRequest : FuncRequest
    {
        public NVector3 WorldPt { get; set; } 
        public WindowPos Result { get; private set; }

        public ConvertWorldToWindowRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false;
        }
        public override void ProcessRequest()
        {
            // Result holds the window position of WorldPt once the request has been processed.
            Result = Pane.GraphicsProvider.ConvertWorldToWindow(WorldPt);
        }
    }

    internal class SetPresetViewRequest : ActionRequest
    {
        public PresetView PV { get; set; } 
        public bool Animate { get; set; }
        public NTransform RelativeToFrame { get; set; }

        public SetPresetViewRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }
        public override string ToString()
        {
            return base.ToString() + $", {PV}";
        }
        public override void ProcessRequest()
        {
            // The preset view is applied relative to RelativeToFrame, with or without animation as
            // Animate says.
            Pane.GraphicsProvider.SetPresetView(PV, Animate, RelativeToFrame);
        }
    }

    internal class SetProjectionRequest : ActionRequest
    {
        public Projection Proj { get; set; }

        public SetProjectionRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }
        public override string ToString()
        {
            return base.ToString() + $", {Proj}";
        }
        public override void ProcessRequest()
        {
            Pane.GraphicsProvider.SetProjection(Proj);
        }
    }

    internal class StopCameraAnimationRequest : ActionRequest
    {
        public StopCameraAnimationRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false;
        }
        public override void ProcessRequest()
        {
            Pane.GraphicsProvider.StopCameraAnimation();
        }
    }

    internal class GetObjectsWithGraphicsInPaneRequest : FuncRequest
    {
        public List<object>? Result { get; private set; }
        public GetObjectsWithGraphicsInPaneRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false;
        }
        public override void ProcessRequest()
        {
            // Result is the pane's own list of objects that have graphics, collected when the
            // request runs.
            Result = Pane.GetObjectsWithGraphicsInPaneInternal();
        }
    }

    internal class GetCameraStateRequest : FuncRequest
    {
        public CameraState Result { get; private set; }

        public GetCameraStateRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false;
        }
        public override void ProcessRequest()
        {
            Result = Pane.GraphicsProvider.GetCameraState();
        }
    }

    internal class GetAutoscaledCameraRequest : FuncRequest
    {
        public NVector3 ViewDirection { get; set; }
        public NVector3 UpDirection { get; set; }
        public List<object>? ObsToFit { get; set; }
        public List<Sphere>? SpheresToFit { get; set; }
        public List<NVector3>? PointsToFit { get; set; }
        public double DesiredPaddingInWindowUnits { get; set; }
        public CameraState Result { get; private set; }
        public GetAutoscaledCameraRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false;
        }
        public override string ToString()
        {
            string rv = base.ToString();
            rv += $", ViewDirection={ViewDirection}, UpDirection={UpDirection}, {ObsToFit?.Count ?? 0} obs, {SpheresToFit?.Count ?? 0} spheres, {PointsToFit?.Count ?? 0} points, DesiredPaddingInWindowUnits={DesiredPaddingInWindowUnits}";
            return rv;
        }
        /// <summary>
        /// Computes a camera that would fit the given objects, spheres and points along
        /// ViewDirection and UpDirection, returning it in Result without applying it.
        /// </summary>
        public override void ProcessRequest()
        {
            List<IGraphicsEntity> entities = GetGraphicsForObjects(ObsToFit, GetGraphicsForObjectsReason.Autoscale);
            Result = Pane.GraphicsProvider.GetAutoscaledCamera(ViewDirection, UpDirection, entities, SpheresToFit, PointsToFit, DesiredPaddingInWindowUnits);
        }
    }

    internal class CaptureSceneToImageRequest : FuncRequest
    {
        public Image? Result { get; private set; }
        /// <summary>
        /// 1.0 = same size as window, 2.0 - twice as wide/high
        /// </summary>
        public double ScaleFactor { get; set; } = 1.0;
        public CaptureSceneToImageRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false;
        }
        public override string ToString()
        {
            string rv = base.ToString();
            rv += $", ScaleFactor={ScaleFactor}";
            return rv;
        }
        public override void ProcessRequest()
        {
            // The provider's image is cast with as, so Result is null if the provider returns
            // something that is not an Image.
            Result = Pane.GraphicsProvider.CaptureGraphicsToImage(ScaleFactor) as Image;
        }
    }

    /// <summary>
    /// Sets a value through a delegate when the request is processed, so the setter runs in request
    /// order with other work on the pane; PropName is used only in ToString.
    /// </summary>
    internal class PropertySetRequest<T> : ActionRequest
    {
        public string? PropName { get; set; }
        public Action<T>? Setter { get; set; }
        public T? PropValue { get; set; }

        public PropertySetRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true;
        }
        public override string ToString()
        {
            return base.ToString() + ", "+PropName;
        }
        public override void ProcessRequest()
        {
            // With no Setter nothing happens; an unset PropValue is passed as default(T).
            Setter?.Invoke(PropValue!);
        }
    }
    /// <summary>
    /// Reads a value through a delegate at processing time and keeps it in Result for the caller.
    /// </summary>
    internal class PropertyGetRequest<T> : FuncRequest
    {
        public string? PropName { get; set; }
        public Func<T>? Getter { get; set; }
        public T? Result { get; private set; }

        public PropertyGetRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false;
        }
        public override string ToString()
        {
            return base.ToString() + ", " + PropName;
        }
        public override void ProcessRequest()
        {
            // With no Getter, Result is default(T), e.g. 0 for int or null for a reference type.
            if (Getter != null)
                Result = Getter();
            else
                Result = default(T);
        }
    }
}
