/*
 * Routes a graphics pane's work between client code, a graphics provider and a pane container
 * through two request queues. Client calls and provider callbacks are wrapped as request objects
 * and submitted to the provider queue. Each batch is pruned, then run under one lock shared with
 * the provider, followed by at most one scene update and a camera snapshot. Selection, drag, drop
 * and resize events from the provider are sent the other way, through a second queue to the
 * container. An optional object filter decides which objects get graphics here. A locked
 * dictionary tracks the graphics entity set created for each object.
 */
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Text;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.Logging;

namespace GARSALIA.GraphicsPanes
{
   /// <summary>
   /// graphics pane which queues graphics / camera requests to the graphics provider on its own thread,
   /// and lets client code track the graphics entities created for each object.
   /// </summary>
   internal class GraphicsPane : IGraphicsPane, IGraphicsContainer
   {
      /// <summary>
      /// Counter shared by every pane instance; read and incremented under _nextPaneIdxLock so that
      /// two panes built on different threads never get the same index.
      /// </summary>
      private static int _nextPaneIdx = 0;
      private static readonly object _nextPaneIdxLock = new object();

      /// <summary>
      /// Trace output from LogOperation goes through this logger, as do immediate-mode thread
      /// errors.
      /// </summary>
      private ILogIt logger = LogItFactory.Instance.GetLogger("GraphicsPane");


      /// <summary>
      /// The attach point can be swapped later by SetAttachPoint, which also forwards the new value
      /// to the provider.
      /// </summary>
      public object AttachPoint
      {
         get { return _attachPoint; }
      }
      private object _attachPoint = null;
      /// <summary>
      /// Created in the constructor from the factory and never replaced afterwards; request lambdas
      /// capture this property and call it when the requests are processed.
      /// </summary>
      internal IGraphicsProvider GraphicsProvider { get; private set; }
      /// <summary>
      /// The translator set holds a back reference to this pane and is told about every scene
      /// update that is performed after a batch.
      /// </summary>
      public IGraphicsTranslatorSet TranslatorSet { get; private set; }

      /// <summary> 
      /// if _filteredObjects is null, then all objects pass the filter.  otherwise only objects in the set get graphics in this pane.
      /// subobjects represented by graphics are not objects and can't be filtered by being added to _filteredObjects.
      /// </summary>
      private HashSet<object> _filteredObjects = null;
      /// <summary>
      /// Guards reads and writes of _filteredObjects, including swapping it for a new set in
      /// SetObjectFilter.
      /// </summary>
      private readonly object _filteredObjLocker = new object();
      /// <summary>
      /// Set once from the static counter; it feeds _paneID, which names the queues and prefixes
      /// log lines.
      /// </summary>
      private readonly int _paneIdx = -1;

      private string _paneID
      {
         get { return $"gfx pane {_paneIdx}"; }
      }

      /// <summary>
      /// Carries client and provider requests to OnProcessRequestsToProvider, which receives each
      /// batch as a list.
      /// </summary>
      private readonly NQueueAdvanced<RequestBase> _providerRequestQueue;
      /// <summary>
      /// Carries event requests bound for the pane container; they run in
      /// OnProcessRequestsToContainer, away from the provider batch lock.
      /// </summary>
      private readonly NQueue<RequestBase> _containerRequestQueue;

      /// <summary>
      /// Receives selection, drag, drop and resize events, and answers display scale and key-state
      /// queries directly.
      /// </summary>
      private readonly IGraphicsPaneContainer _graphicsPaneContainer;

      /// <summary>
      /// Snapshot of the provider camera, taken only after a scene update runs, so GetCameraState
      /// can answer without queueing anything.
      /// </summary>
      private CameraState _lastCameraState = new CameraState();
      /// <summary>
      /// Holds the latest non-queued camera request from the provider during a batch; it is cleared
      /// at the start of each batch and applied after all of that batch's other requests.
      /// </summary>
      private SetCameraStateRequest _lastCSRFromProvider = null;
      /// <summary>
      /// Set by OnGraphicsCameraChanged, passed to the translator set on the next scene update,
      /// then cleared.
      /// </summary>
      private bool _cameraChanged = false;        
      private readonly object _trackedEntitiesLocker;
      /// <summary>
      /// Maps each client object to the graphics entity set made for it; every access is under
      /// _trackedEntitiesLocker.
      /// </summary>
      private readonly Dictionary<object, GraphicsEntitySet> _trackedGraphicsEntities;

      /// <summary>
      /// Construction order matters: the provider is built with this pane as its container and with
      /// the shared processing lock, and it is initialised before GfxDirect wraps it. The two
      /// queues are created last. When filtered is false, _filteredObjects stays null, which means
      /// every object passes the filter.
      /// </summary>
      public GraphicsPane(bool filtered, IGraphicsTranslatorSet translatorSet, object attachPoint, IGraphicsPaneContainer graphicsPaneContainer, bool visualEffectsEnabled, UnitsProfile graphicsUnitsProfile, IGraphicsProviderFactory factory)
      {
         // The translator set gets its pane reference before anything else, so it points back here
         // before the provider or the queues exist.
         translatorSet.Pane = this;

         lock (_nextPaneIdxLock)
         {
            _paneIdx = _nextPaneIdx++;
         }

         _attachPoint = attachPoint;

         if (filtered)
         {
            _filteredObjects = new HashSet<object>();
         }

         TranslatorSet = translatorSet;
         _graphicsPaneContainer = graphicsPaneContainer;

         _trackedGraphicsEntities = new Dictionary<object,GraphicsEntitySet>();
         _trackedEntitiesLocker = new object();

         // The static _requestProcessingLock is handed to the provider, so provider-side code can
         // synchronise with batch processing in every pane.
         GraphicsProvider = factory.GetNewInstance(attachPoint, this, _requestProcessingLock);
         GraphicsProvider.Init(visualEffectsEnabled, graphicsUnitsProfile);

         // GfxDirect needs a provider that already exists, so this line must come after
         // GetNewInstance and Init.
         TranslatorSet.GfxDirect = new GraphicsPaneDirectRequestsHandler(this, GraphicsProvider);

         // Container events are processed in order, on a queue worker created with normal thread
         // priority and named after the pane.
         _containerRequestQueue = new NQueue<RequestBase>(OnProcessRequestsToContainer, _paneID + " request queue from graphics", System.Threading.ThreadPriority.Normal);

         // These request types are given to NQueueAdvanced as its ignore list; their handling is
         // decided inside the queue, so a change here affects every request of a listed type in
         // this pane.
         HashSet<Type> ignoreList = new HashSet<Type>
         {
            typeof(AutoScaleRequest),
            typeof(DumpDiagnosticFileRequest),
            typeof(RemoveAllGraphicsRequest),
            typeof(SetCameraStateRequest),
            typeof(SetPresetViewRequest),
            typeof(SceneUpdateRequest),
            typeof(UpdateRequestedByProviderRequest),
            typeof(WindowSizeChangedFromProviderRequest),
            typeof(DeleteEmptySegmentsRequest),
         };

         _providerRequestQueue = new NQueueAdvanced<RequestBase>(OnProcessRequestsToProvider, _paneID + " request queue", ignoreList);
      }       

      /// <summary>
      /// Updates the stored value and the provider right away, on the calling thread, without going
      /// through the queue.
      /// </summary>
      public void SetAttachPoint(object attachPoint)
      {
         _attachPoint = attachPoint;
         GraphicsProvider.SetAttachPoint(attachPoint);
      }

      /// <summary>
      /// Returns a snapshot of the tracker's keys, so callers can enumerate it after the lock is
      /// released.
      /// </summary>
      public List<object> GetObjectsWithGraphicsInPaneInternal()
      {
         lock (_trackedEntitiesLocker)
         {
            return _trackedGraphicsEntities.Keys.ToList();
         }
      }

      public bool IsObjectInGraphicsEntityTracker(object ob)
      {
         lock (_trackedEntitiesLocker)
         {
            return _trackedGraphicsEntities.ContainsKey(ob);
         }
      }

      /// <summary>
      /// A null object returns null and adds nothing. Otherwise an existing set is returned, or an
      /// empty one is created and stored, all under one lock so two threads cannot both create a
      /// set for the same object.
      /// </summary>
      public GraphicsEntitySet GetOrAddTrackedGraphicsEntitiesForObject(object obj)
      {
         if (obj == null) { return null; }

         GraphicsEntitySet gfxSet;
         lock (_trackedEntitiesLocker)
         {
            if (!_trackedGraphicsEntities.TryGetValue(obj, out gfxSet))
            {
               gfxSet = new GraphicsEntitySet();
               _trackedGraphicsEntities[obj] = gfxSet;
            }
         }
         return gfxSet;
      }

      /// <summary>
      /// Replaces any set already stored for the object; the old set is not cleared here.
      /// </summary>
      public void SetTrackedEntitiesForObject(object obj, GraphicsEntitySet gfxSet)
      {            
         lock (_trackedEntitiesLocker)
         {
            _trackedGraphicsEntities[obj] = gfxSet;
         }
      }

      /// <summary>
      /// Removes only the tracker entry; the set itself and its graphics are left untouched.
      /// </summary>
      public void ClearTrackedGraphicsEntitiesForObject(object obj)
      {            
         lock (_trackedEntitiesLocker)
         {
            _trackedGraphicsEntities.Remove(obj);
         }
      }

      public void ClearTrackedGraphicsEntities()
      {
         lock (_trackedEntitiesLocker)
         {
            _trackedGraphicsEntities.Clear();
         }
      }

      /// <summary>
      /// Replaces the whole filter and queues graphics changes only for objects whose membership
      /// changed. Example: old {A, B} and new {B, C} give objsToRemove {A} and objsToAdd {C}, and B
      /// is not touched. Both requests are submitted after the lock is released.
      /// </summary>
      public void SetObjectFilter(IEnumerable<object> obs)
      {
         // Duplicates in the input collapse here, so an object listed twice is still added or
         // removed only once.
         var newSet = new HashSet<object>(obs);

         // figure out which objects have changed state between existing/not existing in new set vs old set
         var objsToAdd = new HashSet<object>(newSet);
         HashSet<object> objsToRemove;
         // The two differences are computed and the field is swapped under the same lock, so no
         // reader sees a filter between the old and new sets.
         lock (_filteredObjLocker)
         {
            objsToRemove = new HashSet<object>(_filteredObjects);
            objsToAdd.ExceptWith(_filteredObjects);
            objsToRemove.ExceptWith(newSet);
            _filteredObjects = newSet;
         }

         // any objects that are in the old set but not in the new set should have their graphics removed
         RemoveGraphicsForObjects(objsToRemove);

         // and vice versa.
         AddGraphicsForObjects(objsToAdd);
      }

      /// <summary>
      /// Every given object gets an add-graphics request, including objects that were already in
      /// the filter.
      /// </summary>
      public void AddToObjectFilter(IEnumerable<object> obs)
      {
         var obHashset = new HashSet<object>(obs);
         lock (_filteredObjLocker)
         {
            _filteredObjects.UnionWith(obHashset);
         }           

         AddGraphicsForObjects(obHashset);
      }

      /// <summary>
      /// Changes only the filter membership and queues no graphics change; when the pane has no
      /// filter it returns at once.
      /// </summary>
      internal void RemoveFromObjectFilterInternal(IEnumerable<object> obs)
      {
         if (_filteredObjects == null) { return; }
         lock (_filteredObjLocker)
         {
            _filteredObjects.ExceptWith(obs);
         }
      }

      /// <summary>
      /// The input is copied to a list because it is enumerated twice, once for the filter and once
      /// for the remove request.
      /// </summary>
      public void RemoveFromObjectFilter(IEnumerable<object> obs)
      {
         var obList = obs.ToList();
         RemoveFromObjectFilterInternal(obList);

         RemoveGraphicsForObjects(obList);
      }

      /// <summary>
      /// Returns a copy, so callers can modify the result without touching the pane's filter.
      /// </summary>
      public HashSet<object> GetObjectFilter()
      {
         lock (_filteredObjLocker)
         {
            return new HashSet<object>(_filteredObjects);
         }
      }

      /// <summary>
      /// A null filter means the pane is unfiltered and every object passes; the null check runs
      /// before the lock is taken.
      /// </summary>
      public bool DoesObjectPassFilter(object ob)
      {
         if (_filteredObjects == null)
         {
            return true;
         }

         lock (_filteredObjLocker)
         {
            return _filteredObjects.Contains(ob);
         }
      }

      /// <summary>
      /// Calls to this method are compiled only when LOG_OPERATIONS is defined, so it costs nothing
      /// in other builds.
      /// </summary>
      [System.Diagnostics.Conditional("LOG_OPERATIONS")]
      private void LogOperation(object arg = null)
      {
         StringBuilder sb = new StringBuilder();
         // Frame 0 of a trace that skips one frame is the method that called LogOperation; the
         // namespace prefix is removed from its formatted name to keep log lines short.
         var callingMethod = new System.Diagnostics.StackTrace(1).GetFrame(0).GetMethod();
         var mName = DebuggingTools.FormatMethod(callingMethod).Replace("GARSALIA.GraphicsPanes.GraphicsPane.", "");

         sb.Append(_paneID + ": ").Append(mName);
         // Object sequences are formatted as a set; a string is not an IEnumerable<object>, so it
         // falls through and is appended as text.
         IEnumerable<object> obSet = arg as IEnumerable<object>;
         if (obSet != null)
         {
            sb.Append(", ").Append(DebuggingTools.FormatObSet(obSet));
         }
         else if (arg != null)
         {
            sb.Append(", ").Append(arg);
         }

         logger.Trace(sb.ToString());
      }

      /// <summary>
      /// Nulls are dropped and the rest copied to a list now, so later changes to the caller's
      /// sequence do not affect the request. An input that is null or has no non-null items queues
      /// nothing.
      /// </summary>
      public void AddGraphicsForObjects(IEnumerable<object> objs)
      {
         if (objs == null) { return; }

         var validObjs = objs.Where(o => o != null).ToList();
         if (!validObjs.Any()) { return; }

         var req = new AddGraphicsForObjectsRequest(this)
         {
            Obs = validObjs
         };

         SubmitRequest(req);     
      }

      /// <summary>
      /// Compiled only in DEBUG builds. It logs an error with the call stack when the current
      /// thread is not the one the provider queue is executing on, because immediate mode is meant
      /// only for code already running on that thread.
      /// </summary>
      [System.Diagnostics.Conditional("DEBUG")]
      public void EnforceImmediateModeRequestsOnPaneThread()
      {
         if( !_providerRequestQueue.IsExecutingOnThread(System.Threading.Thread.CurrentThread.ManagedThreadId))
         {
            logger.Error($"{"Immediate request submitted off the Graphics Pane Q processing thread"}, " +
                        $"{"Graphics Pane immediate mode requests are only supported from code which is already on the Graphics Pane Q processing thread"}, " +
                        $"{DebuggingTools.GetCleanCallStack()}");
         }
      }


      /// <summary>
      /// Queued like any other request; the object and mesh are stored in the request and used only
      /// when it is processed.
      /// </summary>
      public void AppendMeshToGraphic(object obj, GARSALIA.Core.NMesh newMesh)
      {
         var req = new AppendMeshRequest(this)
         {
            MeshObj = obj,
            ToAppend = newMesh,
         };
         SubmitRequest(req);         
      }

      /// <summary>
      /// By default the update is queued, where the batch pruning may merge it with other updates
      /// for the same objects. With forceImmediate, the request's sub-requests run on the calling
      /// thread instead. That path skips the queue, the filter check in SubmitRequest, the batch
      /// lock and the scene update.
      /// </summary>
      public void UpdateGraphicsForObjects(IEnumerable<object> objs, int updateLevel = GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, bool forceImmediate = false)
      {
         if (objs == null) { return; }          

         var validObjs = objs.Where(o => o != null).ToList();
         if (!validObjs.Any()) { return; }

         if (forceImmediate)
         {
            var req = new UpdateGraphicsForObjectsRequest(this)
            {
               Obs = validObjs,
               UpdateLevel = updateLevel,
            };

            // GetRequests may return null or an empty collection; HasElements covers both, and in
            // either case nothing is processed.
            var sets = req.GetRequests();
            if (sets.HasElements())
            {
               foreach (var cs in sets)
               {
                  cs.ProcessRequest();
               }
            }
         }
         else
         {
            var req = new UpdateGraphicsForObjectsRequest(this)
            {
               Obs = validObjs,
               UpdateLevel = updateLevel,
            };

            SubmitRequest(req); 
         }
      }

      /// <summary>
      /// Unlike the add and update paths, the non-null filter here is lazy, so the caller's
      /// sequence is read again whenever the request enumerates Obs.
      /// </summary>
      public void RemoveGraphicsForObjects(IEnumerable<object> objs)
      {
         if (objs == null) { return; }

         var validObjs = objs.Where(o => o != null);
         if (!validObjs.Any()) { return; }           

         var req = new RemoveGraphicsForObjectsRequest(this)
         {
            Obs = validObjs,
         };

         SubmitRequest(req);
      }

      /// <summary>
      /// Uses the same lazy null filter as RemoveGraphicsForObjects and queues a single combined
      /// request.
      /// </summary>
      public void RemoveAndUpdateGraphicsForObjects(IEnumerable<object> objs)
      {
         if (objs == null) { return; }

         var validObjs = objs.Where(o => o != null);
         if (!validObjs.Any()) { return; }           

         var req = new RemoveAndUpdateGraphicsForObjects(this)
         {
            Obs = validObjs,
         };

         SubmitRequest(req);
      }

      public void RemoveAllGraphics()
      {
         var req = new RemoveAllGraphicsRequest(this);            
         SubmitRequest(req);
      }

      /// <summary>
      /// Answered through the provider queue rather than by reading the tracker directly. The
      /// caller reads Result right after SubmitRequest, so it depends on the FuncRequest wait
      /// having happened for this request.
      /// </summary>
      public List<object> GetObjectsWithGraphicsInPane()
      {
         var req = new GetObjectsWithGraphicsInPaneRequest(this);
         SubmitRequest(req);

         return req.Result;
      }
    
      /// <summary>
      /// Removing all graphics is enqueued directly rather than through SubmitRequest, so no filter
      /// check applies. Both queues are disposed, each tracked set is cleared and the tracker
      /// emptied, and only then is the provider shut down.
      /// </summary>
      public void Dispose()
      {
         _providerRequestQueue.Enqueue(new RemoveAllGraphicsRequest(this));
         _providerRequestQueue.Dispose();
         _containerRequestQueue.Dispose();

         lock (_trackedEntitiesLocker)
         {
            foreach (var gfxSet in _trackedGraphicsEntities.Values)
            {
               gfxSet.Clear();
            }

            _trackedGraphicsEntities.Clear();
         }

         GraphicsProvider.Shutdown();
      }

      /// <summary>
      /// While true, batches are still processed, but the scene update, the camera snapshot and the
      /// FPS sample are all skipped.
      /// </summary>
      private bool _graphicalUpdatesPaused = false;

      /// <summary>
      /// Pausing is queued, so requests submitted before it still reach a batch without the pause
      /// in effect.
      /// </summary>
      public void PauseGraphicalUpdates()
      {
         SubmitRequest(new PauseGraphicalUpdatesRequest(this));
      }

     
      /// <summary>
      /// Sets the flag at once, with no queueing; it is the direct form of the queued pause.
      /// </summary>
      public void InnerPauseGraphicalUpdates()
      {
         _graphicalUpdatesPaused = true;
      }


      /// <summary>
      /// Queued in order behind earlier requests, like the pause request.
      /// </summary>
      public void ResumeGraphicalUpdates()
      {
         SubmitRequest(new ResumeGraphicalUpdatesRequest(this));
      }

      public void InnerResumeGraphicalUpdates()
      {
         _graphicalUpdatesPaused = false;
      }

      /// <summary>
      /// Blocks the caller until the provider queue has caught up with what was already enqueued.
      /// </summary>
      public void WaitForQueueToCatchUp()
      {
         _providerRequestQueue.WaitForQueueToCatchUp();
      }

      /// <summary>
      /// Every provider property below follows this pattern. A getter queues a PropertyGetRequest
      /// whose lambda reads the provider during processing, then returns Result after
      /// SubmitRequest. A setter queues a PropertySetRequest that writes the captured value when
      /// the request is processed.
      /// </summary>
      public double SelectionProximityInInches
      {
         get
         {
            var req = new PropertyGetRequest<double>(this)
            {
               PropName = nameof(SelectionProximityInInches),
               Getter = () => GraphicsProvider.SelectionProximityInInches,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<double>(this)
            {
               PropName = nameof(SelectionProximityInInches),
               Setter = (val) => GraphicsProvider.SelectionProximityInInches = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      /// <summary>
      /// Calls the provider directly on the calling thread, outside the queue and the batch lock; a
      /// null provider or a null loaded object gives null.
      /// </summary>
      public object LoadSceneObjectFromFile(string file)
      {
         return GraphicsProvider?.LoadSceneObjectFromFile(file)?.Data;
      }

      public void SaveGraphicalCADEntitiesAsSceneObjects()
      {
         var req = new SaveGraphicalCADEntitiesAsSceneObjectsRequest(this);
         SubmitRequest(req);
      }
      
      /// <summary>
      /// Any of the three lists may be passed. A null camera state is forwarded as given in
      /// CheckAtCameraState, and the nullable result comes back from the request after the queue
      /// wait.
      /// </summary>
      public WindowRect? ComputeExtent(List<object> obs, List<Sphere> spheres, List<NVector3> pts, CameraState checkAtCameraState = null)
      {
         var req = new ComputeExtentRequest(this)
         {
            Obs = obs,
            Spheres = spheres,
            Points = pts,
            CheckAtCameraState = checkAtCameraState,
         };

         SubmitRequest(req);
         return req.Result;
      }

      public void DoMouseOverSelectionAtCurrentMousePos()
      {
         SubmitRequest(new DoMouseOverSelectionAtCurrentMousePosRequest(this));
      }

      public void UpdateForColorTheme()
      {
         SubmitRequest(new UpdateForColorThemeRequest(this));
      }

      public string GPUName
      {
         get
         {
            var req = new PropertyGetRequest<string>(this)
            {
               PropName = nameof(GPUName),
               Getter = () => GraphicsProvider.GPUName,
            };

            SubmitRequest(req);
            return req.Result;
         }
      }

      public bool IsIntegratedGfx
      {
         get
         {
            var req = new PropertyGetRequest<bool>(this)
            {
               PropName = nameof(IsIntegratedGfx),
               Getter = () => GraphicsProvider.IsIntegratedGfx,
            };

            SubmitRequest(req);
            return req.Result;
         }
      }

      public UnitsProfile GraphicsUnitsProfile
      {
         get
         {
            var req = new PropertyGetRequest<UnitsProfile>(this)
            {
               PropName = nameof(GraphicsUnitsProfile),
               Getter = () => GraphicsProvider.GraphicsUnitsProfile,
            };

            SubmitRequest(req);
            return req.Result;
         }
      }

      public bool VisualEffectsEnabled
      {
         get
         {
            var req = new PropertyGetRequest<bool>(this)
            {
               PropName = nameof(VisualEffectsEnabled),
               Getter = () => GraphicsProvider.VisualEffectsEnabled,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<bool>(this)
            {
               PropName = nameof(VisualEffectsEnabled),
               Setter = (val) => GraphicsProvider.VisualEffectsEnabled = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public bool EyeDomeLightingEnabled
      {
         get
         {
            var req = new PropertyGetRequest<bool>(this)
            {
               PropName = nameof(EyeDomeLightingEnabled),
               Getter = () => GraphicsProvider.EyeDomeLightingEnabled,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<bool>(this)
            {
               PropName = nameof(EyeDomeLightingEnabled),
               Setter = (val) => GraphicsProvider.EyeDomeLightingEnabled = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public SelectionModeFeatures MouseOverSelectionModeFeatures
      {
         get
         {
            var req = new PropertyGetRequest<SelectionModeFeatures>(this)
            {
               PropName = nameof(MouseOverSelectionModeFeatures),
               Getter = () => GraphicsProvider.MouseOverSelectionModeFeatures,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<SelectionModeFeatures>(this)
            {
               PropName = nameof(MouseOverSelectionModeFeatures),
               Setter = (val) => GraphicsProvider.MouseOverSelectionModeFeatures = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public SelectionModeFeatures MouseClickSelectionModeFeatures
      {
         get
         {
            var req = new PropertyGetRequest<SelectionModeFeatures>(this)
            {
               PropName = nameof(MouseClickSelectionModeFeatures),
               Getter = () => GraphicsProvider.MouseClickSelectionModeFeatures,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<SelectionModeFeatures>(this)
            {
               PropName = nameof(MouseClickSelectionModeFeatures),
               Setter = (val) => GraphicsProvider.MouseClickSelectionModeFeatures = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public SelectionModeFeatures GeomSelectionModeFeatures
      {
         get
         {
            var req = new PropertyGetRequest<SelectionModeFeatures>(this)
            {
               PropName = nameof(GeomSelectionModeFeatures),
               Getter = () => GraphicsProvider.GeomSelectionModeFeatures,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<SelectionModeFeatures>(this)
            {
               PropName = nameof(GeomSelectionModeFeatures),
               Setter = (val) => GraphicsProvider.GeomSelectionModeFeatures = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public bool ShowDiagnostics
      {
         get
         {
            var req = new PropertyGetRequest<bool>(this)
            {
               PropName = nameof(ShowDiagnostics),
               Getter = () => GraphicsProvider.ShowDiagnostics,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<bool>(this)
            {
               PropName = nameof(ShowDiagnostics),
               Setter = (val) => GraphicsProvider.ShowDiagnostics = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public bool ShowNavAxis
      {
         get
         {
            var req = new PropertyGetRequest<bool>(this)
            {
               PropName = "ShowNavCube",
               Getter = () => GraphicsProvider.ShowNavAxis,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<bool>(this)
            {
               PropName = "ShowNavCube",
               Setter = (val) => GraphicsProvider.ShowNavAxis = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      /// <summary>
      /// There is no matching getter; the frame is written to the provider only when the queued
      /// request runs.
      /// </summary>
      public void SetNavAxisFrame(NTransform triadTransform)
      {
         var req = new PropertySetRequest<NTransform>(this)
         {
            PropName = "NavAxisFrame",
            Setter = (val) => GraphicsProvider.NavAxisFrame = val,
            PropValue = triadTransform,
         };

         SubmitRequest(req);
      }

      public bool ShowFPSMeter
      {
         get
         {
            var req = new PropertyGetRequest<bool>(this)
            {
               PropName = nameof(ShowFPSMeter),
               Getter = () => GraphicsProvider.ShowFPSMeter,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<bool>(this)
            {
               PropName = nameof(ShowFPSMeter),
               Setter = (val) => GraphicsProvider.ShowFPSMeter = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public System.Drawing.Color BackgroundColor
      {
         get
         {
            var req = new PropertyGetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(BackgroundColor),
               Getter = () => GraphicsProvider.BackgroundColor,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(BackgroundColor),
               Setter = (val) => GraphicsProvider.BackgroundColor = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public DisplayMode DisplayMode
      {
         get
         {
            var req = new PropertyGetRequest<DisplayMode>(this)
            {
               PropName = nameof(DisplayMode),
               Getter = () => GraphicsProvider.DisplayMode,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<DisplayMode>(this)
            {
               PropName = nameof(DisplayMode),
               Setter = (val) => GraphicsProvider.DisplayMode = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public System.Drawing.Color EdgeColor
      {
         get
         {
            var req = new PropertyGetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(EdgeColor),
               Getter = () => GraphicsProvider.EdgeColor,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(EdgeColor),
               Setter = (val) => GraphicsProvider.EdgeColor = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public System.Drawing.Color HighlightColor
      {
         get
         {
            var req = new PropertyGetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(HighlightColor),
               Getter = () => GraphicsProvider.HighlightColor,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(HighlightColor),
               Setter = (val) => GraphicsProvider.HighlightColor = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public System.Drawing.Color SelectColor
      {
         get
         {
            var req = new PropertyGetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(SelectColor),
               Getter = () => GraphicsProvider.SelectColor,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(SelectColor),
               Setter = (val) => GraphicsProvider.SelectColor = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public System.Drawing.Color HighlectColor
      {
         get
         {
            var req = new PropertyGetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(HighlectColor),
               Getter = () => GraphicsProvider.HighlectColor,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(HighlectColor),
               Setter = (val) => GraphicsProvider.HighlectColor = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public System.Drawing.Color SelectionBoxOutlineColor
      {
         get
         {
            var req = new PropertyGetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(SelectionBoxOutlineColor),
               Getter = () => GraphicsProvider.SelectionBoxOutlineColor,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(SelectionBoxOutlineColor),
               Setter = (val) => GraphicsProvider.SelectionBoxOutlineColor = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public System.Drawing.Color SelectionBoxFillColor
      {
         get
         {
            var req = new PropertyGetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(SelectionBoxFillColor),
               Getter = () => GraphicsProvider.SelectionBoxFillColor,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(SelectionBoxFillColor),
               Setter = (val) => GraphicsProvider.SelectionBoxFillColor = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public System.Drawing.Color PMITextColor
      {
         get
         {
            var req = new PropertyGetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(PMITextColor),
               Getter = () => GraphicsProvider.PMITextColor,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<System.Drawing.Color>(this)
            {
               PropName = nameof(PMITextColor),
               Setter = (val) => GraphicsProvider.PMITextColor = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public bool EnablePolySelect
      {
         get
         {
            var req = new PropertyGetRequest<bool>(this)
            {
               PropName = nameof(EnablePolySelect),
               Getter = () => GraphicsProvider.EnablePolySelect,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<bool>(this)
            {
               PropName = nameof(EnablePolySelect),
               Setter = (val) => GraphicsProvider.EnablePolySelect = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public bool EnableBoxSelect
      {
         get
         {
            var req = new PropertyGetRequest<bool>(this)
            {
               PropName = nameof(EnableBoxSelect),
               Getter = () => GraphicsProvider.EnableBoxSelect,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<bool>(this)
            {
               PropName = nameof(EnableBoxSelect),
               Setter = (val) => GraphicsProvider.EnableBoxSelect = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public bool EnableOrbitOperator
      {
         get
         {
            var req = new PropertyGetRequest<bool>(this)
            {
               PropName = nameof(EnableOrbitOperator),
               Getter = () => GraphicsProvider.EnableOrbitOperator,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<bool>(this)
            {
               PropName = nameof(EnableOrbitOperator),
               Setter = (val) => GraphicsProvider.EnableOrbitOperator = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      public bool EnableOperators
      {
         get
         {
            var req = new PropertyGetRequest<bool>(this)
            {
               PropName = nameof(EnableOperators),
               Getter = () => GraphicsProvider.EnableOperators,
            };

            SubmitRequest(req);
            return req.Result;
         }
         set
         {
            var req = new PropertySetRequest<bool>(this)
            {
               PropName = nameof(EnableOperators),
               Setter = (val) => GraphicsProvider.EnableOperators = val,
               PropValue = value,
            };

            SubmitRequest(req);
         }
      }

      /// <summary>
      /// A plain value held on the pane itself; unlike the properties above it is not queued or
      /// forwarded to the provider.
      /// </summary>
      public bool ShowNonComputedCloudsOnly { get; set; }

      /// <summary>
      /// The selection method travels with the queued request and is used when the provider
      /// completes the current polygon.
      /// </summary>
      public void CompleteCurrentPolySelect(GraphicalSelectionMethod selMethod)
      {
         var req = new CompleteCurrentPolySelectRequest(this) { SelMethod = selMethod, };
         SubmitRequest(req);
      }
      
      public void CancelCurrentPolySelect()
      {
         var req = new CancelCurrentPolySelectRequest(this);
         SubmitRequest(req);
      }

      /// <summary>
      /// The file path is stored in the request, and the dump is made only when that request is
      /// processed.
      /// </summary>
      public void DumpDiagnosticFile(string filePath)
      {
         var req = new DumpDiagnosticFileRequest(this) { FilePath = filePath };
         SubmitRequest(req);
      }
      
      /// <summary>
      /// By default the change is animated; the relative frame may be null and is passed on as is.
      /// </summary>
      public void SetPresetView(PresetView pv, bool animate = true, NTransform relativeToFrame = null)
      {
         var req = new SetPresetViewRequest(this)
         {
            PV = pv,
            Animate = animate,
            RelativeToFrame = relativeToFrame,
         };

         SubmitRequest(req);
      }
      
      public void SetProjection(Projection proj)
      {
         var req = new SetProjectionRequest(this) { Proj = proj };
         SubmitRequest(req);
      }      
      
      /// <summary>
      /// All fit inputs are optional. A padding of NaN is passed through unchanged in
      /// DesiredPaddingInWindowUnits. The caller gets the computed camera from Result after the
      /// queue wait.
      /// </summary>
      public CameraState GetAutoscaledCamera(NVector3 viewDirection, NVector3 upDirection, List<object> obsToFit = null, List<Sphere> spheresToFit = null, List<NVector3> pts = null, double desiredPaddingInWindowUnits = double.NaN)
      {
         var req = new GetAutoscaledCameraRequest(this)
         {
            ViewDirection = viewDirection,
            UpDirection = upDirection,
            ObsToFit = obsToFit,
            SpheresToFit = spheresToFit,
            PointsToFit = pts,
            DesiredPaddingInWindowUnits = desiredPaddingInWindowUnits,
         };

         SubmitRequest(req);
         return req.Result;
      }
           
      /// <summary>
      /// Returns a new instance built from the cached snapshot and never queries the provider. A
      /// camera change just submitted, or made while updates are paused, is not visible here until
      /// a later batch runs a scene update.
      /// </summary>
      public CameraState GetCameraState()
      {
         return new CameraState(_lastCameraState ?? new CameraState());
      }
    
      /// <summary>
      /// Queued; a transition time of 0.0 and a null animation shape are passed through unchanged
      /// to the request.
      /// </summary>
      public void SetCameraState(CameraState cs, double transitionTimeSecs = 0.0, double[] animationShape = null, bool stopInProgressAnimation = true)
      {
         var req = new SetCameraStateRequest(this)
         {
            CS = cs,
            TransitionTimeSecs = transitionTimeSecs,
            AnimationShape = animationShape,
            StopInProgressAnimation = stopInProgressAnimation,
         };

         SubmitRequest(req);
      }

      public void StopCameraAnimation()
      {
         var req = new StopCameraAnimationRequest(this);
         SubmitRequest(req);
      }
      /// <summary>
      /// Any null list is forwarded as given in the request, and a padding of NaN is passed through
      /// unchanged.
      /// </summary>
      public void AutoScale(List<object> obs = null, List<Sphere> spheres = null, List<NVector3> pts = null, double desiredPaddingInWindowUnits = double.NaN)
      {
         var req = new AutoScaleRequest(this)
         {
            Obs = obs,
            Spheres = spheres,
            Points = pts,
            DesiredPaddingInWindowUnits = desiredPaddingInWindowUnits,
         };

         SubmitRequest(req);
      }

      public void LookAt(NVector3 pt, double cameraTransitionTimeSecs)
      {
         var req = new LookAtRequest(this)
         {
            Pt = pt,
            CameraTransitionTimeSecs = cameraTransitionTimeSecs ,
         };

         SubmitRequest(req);
      }

      /// <summary>
      /// The caller blocks in SubmitRequest while the capture request is queued, then receives the
      /// image from Result.
      /// </summary>
      public System.Drawing.Image CaptureGraphicsToImage(double scaleFactor = 1.0)
      {
         var req = new CaptureSceneToImageRequest(this){ ScaleFactor = scaleFactor };
         SubmitRequest(req);
         return req.Result;
      }

      /// <summary>
      /// The null filter is lazy, so the planes are read when the request enumerates them, not at
      /// the time of this call.
      /// </summary>
      public void SetClippingPlanes(IEnumerable<Plane> clippingPlanes)
      {
         var req = new SetClippingPlanesRequest(this)
         {
            ClippingPlanes = clippingPlanes.Where(o => o != null),
         };

         SubmitRequest(req);
      }

      /// <summary>
      /// Conversion happens during request processing; the caller then reads Result after the queue
      /// wait.
      /// </summary>
      public WindowPos ConvertWorldToWindow(NVector3 worldPt)
      {
         var req = new ConvertWorldToWindowRequest(this) { WorldPt = worldPt };
         SubmitRequest(req);
         return req.Result;
      }
      

      /// <summary>
      /// Queued, and a hard refresh is requested only when forceHardRefresh is true.
      /// </summary>
      public void RequestSceneUpdate(bool forceHardRefresh = false)
      {
         var req = new SceneUpdateRequest(this) { ForceHardRefresh = forceHardRefresh };
         SubmitRequest(req);        
      }

      /// <summary>
      /// A request that fails its own object-filter check is dropped without being queued, so a
      /// caller that reads Result gets nothing computed. The request enqueues itself. For a
      /// FuncRequest the caller then blocks until the queue catches up, which is what lets getters
      /// return Result straight after this call.
      /// </summary>
      private void SubmitRequest(RequestBase req)
      {
         if (!req.DoesRequestPassObjectFilter()) {
            return;
         }

         req.Enqueue(_providerRequestQueue);

         if( req is FuncRequest)
         {
            _providerRequestQueue.WaitForQueueToCatchUp();
         }
      }
     
      /// <summary>
      /// Used only inside OnProcessRequestsToProvider; it is filled during pruning and emptied
      /// before the remaining requests run.
      /// </summary>
      private readonly Stack<RequestBase> _priorityRequests = new Stack<RequestBase>();

      /// <summary>
      /// Static, so batch processing is serialised across every pane instance. The same object is
      /// also given to each provider at construction.
      /// </summary>
      private static readonly object _requestProcessingLock = new object();

      /// <summary>
      /// Handles one batch in three steps. First it walks the batch in reverse to prune requests,
      /// setting each dropped entry to null. Then, under the shared lock, it runs clicks first, the
      /// surviving requests in their original order, and any deferred provider camera request last.
      /// Finally, if any of them asked for it and updates are not paused, it runs one scene update.
      /// </summary>
      private void OnProcessRequestsToProvider( List<RequestBase> data)
      {
         Stopwatch stopwatch = Stopwatch.StartNew();
            
         // Cleared before the batch runs, so only a non-queued camera request from the provider
         // made during this call is applied at its end.
         _lastCSRFromProvider = null;
      
         #region preprocess stuff that can be skipped 
               
         // in the callback, take a look at the requests and see if we can throw them out based on the following criteria:
         // a) we only need to update an object graphics once - if an object shows up multiple times in the same packet, only the highest update level is kept
         // b) updates for an object that come before a remove graphics op for that object are discarded

         Dictionary<object, Tuple<int, int>>? obsToUpdate = null;
         // Maps each object to its highest update level and that request's index in data;
         // obsToRemove holds objects whose remove request comes later in the batch than the
         // request being examined.
         HashSet<object>? obsToRemove = null;
         // In the reverse walk the first drag met is the newest, so this flag lets only that one
         // survive.
         bool seen1stLeftButtonDrag = false;   // only the latest drag is kept...
            
         // go through in reverse
         for (var i = data.Count - 1; i >= 0; --i)
         {
            // Because the walk is in reverse, each request is compared only with requests that
            // come after it in the batch.
            var rb = data[i];
            var mer = rb as MouseEventFromProviderRequest;
            if (mer != null)
            {
               var evAction = mer.EventAction;
               switch (evAction)
               {
                  // Clicks are taken out of the batch. Pushing them in reverse and later popping
                  // restores their original order, ahead of every other request. Example: clicks
                  // at indices 1 and 4 are pushed as 4 then 1, and popped as 1 then 4.
                  case MouseEventActionType.Click:
                     _priorityRequests.Push(rb);
                     data[i] = null;  // must do clicks away from the q's first so the screen stays up to date on what's the latest...
                     break;
                  // Any drag older than the newest one is dropped, whatever button the newest drag
                  // used.
                  case MouseEventActionType.Drag:
                     if( seen1stLeftButtonDrag)
                     {
                        data[i] = null;  // throw away drags older than the latest one.
                     }
                     seen1stLeftButtonDrag = true;
                     break;
               }                                 
            }
            else
            {
               // Per-object update requests are pruned here; the plural
               // UpdateGraphicsForObjectsRequest queued by UpdateGraphicsForObjects is a different
               // type and does not match this cast.
               var up = rb as UpdateGraphicsForObjectRequest;
               if (up != null)
               {
                  var obs = up.Ob;
                  // Dropped only when a remove for the same object appears later in the batch; an
                  // update placed after that remove is met before it in the reverse walk and
                  // survives.
                  if (obsToRemove != null && obsToRemove.Contains(obs))
                  {
                     data[i] = null;
                  }
                  else if (obsToUpdate == null)
                  {
                     obsToUpdate = new Dictionary<object, Tuple<int, int>>() { { obs, new Tuple<int, int>(up.UpdateLevel, i) } };
                  }
                  else
                  {
                     Tuple<int, int> updateInfo;
                     if (!obsToUpdate.TryGetValue(obs, out updateInfo))
                     {
                        obsToUpdate[obs] = new Tuple<int, int>(up.UpdateLevel, i);
                     }
                     else
                     {
                        // On a tie the later request is kept. Example: A at level 1 at index 2 and
                        // A at level 3 at index 5 keep index 5. If instead level 3 is at index 2
                        // and level 1 at index 5, index 5 is nulled and the update runs at
                        // position 2.
                        var currentUpdateLevel = updateInfo.Item1;
                        var oldIdx = updateInfo.Item2;
                        if (currentUpdateLevel >= up.UpdateLevel)
                        {
                           data[i] = null;
                        }
                        else
                        {
                           obsToUpdate[obs] = new Tuple<int, int>(up.UpdateLevel, i);
                           data[oldIdx] = null;
                        }
                     }
                  }
               }
               else
               {
                  // Remove requests are never dropped; they only record the object so that earlier
                  // updates for it can be discarded.
                  var rp = rb as RemoveGraphicsForObjectRequest;
                  if (rp != null)
                  {
                     if (obsToRemove == null) { obsToRemove = new HashSet<object>(); }

                     obsToRemove.Add(rp.Ob);
                  }
               }
            }
         }
         #endregion

         // Everything that touches the provider in this batch, including the scene update and the
         // camera snapshot, runs inside the shared lock.
         lock (_requestProcessingLock)
         {
            bool needSceneUpdate = false;
            // Local helper that runs a request and records whether any processed request asked for
            // a scene update.
            void ProcessPacket(RequestBase request)
            {
               {
                  request.ProcessRequest();

                  if (request.RequiresSceneUpdate)
                  {
                     needSceneUpdate = true;
                  }
               }
            }
            
            while (_priorityRequests.Any())
            {
               ProcessPacket(_priorityRequests.Pop());
            }
                                       
            // Entries nulled during pruning are skipped; the survivors run in their original
            // order.
            foreach (var rb in data)
            {
               if (rb != null)
               {
                  ProcessPacket(rb);                                       
               }
            }

            // Runs after every other request, so a provider camera request made during processing
            // wins over queued camera changes in the same batch. It always forces a scene update.
            var cs = _lastCSRFromProvider;
            if (cs != null)
            {
               cs.ProcessRequest();
               needSceneUpdate = true;
            }
         
            // don't waste all the CPU updating the graphcis when updates are paused!
            if (needSceneUpdate && !_graphicalUpdatesPaused)
            {
               // The translator set is told whether the camera moved before the provider redraws,
               // and the flag is cleared so that the next update starts fresh.
               TranslatorSet?.OnSceneUpdate(_cameraChanged);
               _cameraChanged = false;

               GraphicsProvider.Update();

               // Update the camera state AFTER we're all done
               // with the current update... (e.g. the autoscale stuff)               
               var gcs = GraphicsProvider.GetCameraState();

               // The snapshot is taken after Update, so it includes any camera change made during
               // this update; GetCameraState reads only this value.
               _lastCameraState = new CameraState(gcs);

               // This is 1000 divided by the batch's elapsed milliseconds, that is, a rate per
               // second over the whole batch including pruning. Example: 20 ms gives 50, which is
               // passed as the FPS sample.
               var frameTime = 1000.0 / stopwatch.Elapsed.TotalMilliseconds;
               GraphicsProvider.AddFPSSample(frameTime);
            }
         }
      }

      /// <summary>
      /// Unlike SubmitRequest, there is no object-filter check; a FuncRequest makes the caller wait
      /// for the container queue to catch up.
      /// </summary>
      private void SubmitRequestToContainer(RequestBase req)
      {
         req.Enqueue(_containerRequestQueue);
         if (req is FuncRequest)
         {
            _containerRequestQueue.WaitForQueueToCatchUp();
         }
      }

      /// <summary>
      /// Runs each container request in the order received; it takes no lock and does no pruning.
      /// </summary>
      private static void OnProcessRequestsToContainer(List<RequestBase> requests)
      {         
         foreach (var rb in requests)
         {
            rb.ProcessRequest();
         }
      }

      /// <summary>
      /// Read straight from the container on the calling thread, without queueing.
      /// </summary>
      public double DisplayScaleFactor 
      {
         get { return _graphicsPaneContainer.DisplayScaleFactor; }
      }
      /// <summary>
      /// Each provider event handler below wraps its arguments in a request bound to the container
      /// and sends it through the container queue.
      /// </summary>
      public void OnGraphicsFilesDropped(IEnumerable<string> files)
      {
         var req = new SelectionFilesDroppedEventRequest(this, _graphicsPaneContainer)
         {
            Files = files,
         };
         SubmitRequestToContainer(req);
      }

      public void OnGraphicsEntityMouseOver(SelectedEntityInfo selEntityInfo, MouseOverEventType mouseOverEventType, Ray selRay)
      {
         var req = new SelectionMouseOverEventRequest(this, _graphicsPaneContainer)
         {
            SelEntityInfo = selEntityInfo,
            MouseOverEventType = mouseOverEventType,
            SelRay = selRay,
         };

         SubmitRequestToContainer(req);
      }

      public void OnGraphicsEntityMouseSelect(SelectedEntityInfo selEntityInfo, GraphicalSelectionMethod selMethod, Ray selRay)
      {
         var req = new SelectionMouseSelectEventRequest(this, _graphicsPaneContainer)
         {
            SelEntityInfo = selEntityInfo,
            SelMethod = selMethod,
            SelRay = selRay,
         };
         SubmitRequestToContainer(req);
      }

      public void OnGraphicsEntitiesGeomSelect(List<SelectedEntityInfo> selEntityInfoList, GraphicalSelectionMethod selMethod, List<Ray> selectionRays)
      {
         var req = new SelectionGeomSelectEventRequest(this, _graphicsPaneContainer)
         {
            SelEntityInfoList = selEntityInfoList,
            SelMethod = selMethod,
            SelectionRays = selectionRays,
         };
         SubmitRequestToContainer(req);
      }

      public void OnPolySelectPointAdded(WindowPos ptLoc)
      {
         var req = new SelectionPolySelectPointAddedRequest(this, _graphicsPaneContainer)
         {
            PtLoc = ptLoc,
         };

         SubmitRequestToContainer(req);
      }

      public void OnGraphicsEntityDrag(IGraphicsEntity gfx, NVector3 startPosWorld, NVector3 endPosWorld, Ray selRay)
      {
         var req = new EntityDragEventRequest(this, _graphicsPaneContainer)
         {
            EntityToDrag = gfx,
            StartPosWorld = startPosWorld,
            EndPosWorld = endPosWorld,
            SelRay = selRay,
         };

         SubmitRequestToContainer(req);
      }

      public void OnGraphicsSizeChanged()
      {
         var req = new GraphicsResizedEventRequest(this, _graphicsPaneContainer);
         SubmitRequestToContainer(req);
      }

      /// <summary>
      /// With queuedRequest set, the camera change goes through the provider queue like a client
      /// call. Otherwise it is stored to be applied at the end of the batch in progress, and a
      /// later call in the same batch overwrites it, so only the last one is applied.
      /// </summary>
      public void OnNewCameraStateRequestedByProvider(CameraState cs, double transitionTimeSecs = 0, double[] animationShape = null, bool stopInProgressAnimation = true, bool queuedRequest = false)
      {
         if (queuedRequest)
         {
            SetCameraState(cs, transitionTimeSecs, animationShape, stopInProgressAnimation);
         }
         else
         {
            _lastCSRFromProvider = new SetCameraStateRequest(this)
            {
               CS = cs,
               TransitionTimeSecs = transitionTimeSecs,
               AnimationShape = animationShape,
               StopInProgressAnimation = stopInProgressAnimation,
            };
         }
      }

      /// <summary>
      /// Preset views requested by the provider are always animated, with no relative frame.
      /// </summary>
      public void OnPresetViewRequestedByProvider(PresetView pv)
      {
         SetPresetView(pv, true);
      }

      /// <summary>
      /// Queued on the provider queue, so the update happens in order with the client's requests.
      /// </summary>
      public void OnUpdateRequestedByProvider()
      {
         var req = new UpdateRequestedByProviderRequest(this);
         SubmitRequest(req);
      }

      /// <summary>
      /// The new size is queued to the provider side rather than sent to the container; the
      /// container's resize event comes from OnGraphicsSizeChanged.
      /// </summary>
      public void OnWindowSizeChanged(uint newWidth, uint newHeight)
      {
         var req = new WindowSizeChangedFromProviderRequest(this)
         {
            NewWidth = newWidth,
            NewHeight = newHeight,
         };
         SubmitRequest(req);
      }

      /// <summary>
      /// Mouse events are queued on the provider queue, where batch pruning moves clicks ahead of
      /// other requests and keeps only the newest drag.
      /// </summary>
      public void OnGraphicsMouseEvent(
         ModifierKeysType modifierKeys, 
         object eventLoc, 
         MouseEventActionType eventAction, 
         MouseButtonType changedMouseButton, 
         int mouseWheelDelta, 
         MouseButtonStateType leftButtonState, 
         MouseButtonStateType middleButtonState, 
         MouseButtonStateType rightButtonState
      )
      {
         var req = new MouseEventFromProviderRequest(this)
         {
            ModifierKeys = modifierKeys, 
            EventLoc = eventLoc, 
            EventAction = eventAction, 
            ChangedMouseButton = changedMouseButton, 
            MouseWheelDelta = mouseWheelDelta, 
            LeftButtonState = leftButtonState, 
            MiddleButtonState = middleButtonState, 
            RightButtonState = rightButtonState,
         };
         SubmitRequest(req);
      }

      /// <summary>
      /// Only raises the flag; it is consumed by the next scene update a batch performs.
      /// </summary>
      public void OnGraphicsCameraChanged()
      {
         _cameraChanged = true;
      }

      /// <summary>
      /// Answered by the container on the calling thread, with no queueing.
      /// </summary>
      public bool IsKeyPressed(object key, bool exclusive)
      {
         return _graphicsPaneContainer.IsKeyPressed(key, exclusive);         
      }

      /// <summary>
      /// Queued on the provider queue, so the delete runs in order with the other requests.
      /// </summary>
      public void OnDeleteEmptySegmentsRequestedByProvider()
      {
         var req = new DeleteEmptySegmentsRequest(this);
         SubmitRequest(req);
      }
   }
}
