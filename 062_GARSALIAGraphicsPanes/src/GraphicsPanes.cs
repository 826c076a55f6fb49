using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;

using GARSALIA.Logging;
using GARSALIA.Graphics;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.CAD;

namespace GARSALIA.GraphicsPanes
{
    internal class SaveGraphicalCADEntitiesAsSceneObjectsRequest : FuncRequest
    {
        public SaveGraphicalCADEntitiesAsSceneObjectsRequest(GraphicsPane p) : base(p)
        {
            // Kept false so the request does not force a scene regeneration, which can be costly
            // for clouds.
            RequiresSceneUpdate = false; // causes graphics to be regenerated (at next viz update)
                                         // whether they are needed or not; may be expensive
                                         // to regenerate (e.g., for clouds) and may happen at
                                         // any (near) time
        }
        public override void ProcessRequest()
        {
            Pane.GraphicsProvider.SaveGraphicalCADEntitiesAsSceneObjects();
        }
    }

    internal abstract class FuncRequest : RequestBase
    {
        public FuncRequest(GraphicsPane p) : base(p)
        {
        }
    }

    // this means that something has happened in the container
    // for the GraphicsPane that requires prompt action, for
    // example if a mouse event happens that requires information
    // about selection.
    // NOTE!!! graphics events that need to be processed by queue are
    // marked with "Request" in the name.  Eg this corresponds to 
    // GFX_MOUSE_EVENT_REQUEST used in the graphics library
    internal class MouseEventFromProviderRequest : ActionRequest
    {
        public ModifierKeysType ModifierKeys { get; set; }
        public object EventLoc { get; set; }    // really a point but hypothetically might be a ray someday so CLR points to void* here
        public MouseEventActionType EventAction { get; set; }
        public MouseButtonType ChangedMouseButton { get; set; }
        public int MouseWheelDelta { get; set; }
        public MouseButtonStateType LeftButtonState { get; set; }
        public MouseButtonStateType MiddleButtonState { get; set; }
        public MouseButtonStateType RightButtonState { get; set; }

        public MouseEventFromProviderRequest(GraphicsPane p) : base(p)
        {
        }
        public override void ProcessRequest()
        {
            Pane.GraphicsProvider.HandleMouseEvent(ModifierKeys, EventLoc, EventAction, ChangedMouseButton, MouseWheelDelta, LeftButtonState, MiddleButtonState, RightButtonState);
        }
    }

    internal class UpdateRequestedByProviderRequest : ActionRequest
    {
        public UpdateRequestedByProviderRequest(GraphicsPane p) : base(p)
        {
            // This request has no work of its own; its only effect is to make the queue bring the
            // scene up to date before visualising.
            RequiresSceneUpdate = true; // explicitly requesting an update so it probably wants scene up to date
        }
        public override void ProcessRequest()
        {
        }
    }

    // note- for now this is really a request issued by the
    // container in response to win32 event, may or may not
    // be needed outside of win32 tho
    internal class WindowSizeChangedFromProviderRequest : ActionRequest
    {
        public uint NewWidth { get; set; }
        public uint NewHeight { get; set; }

        public WindowSizeChangedFromProviderRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = true; // ??? not sure how this would require a visualize update but by default
                                        // i think that requests need in the absence of specific other info to
                                        // request the update before visualize call is occurring
        }
        public override void ProcessRequest()
        {
            // The provider is resized before the pane raises its size-changed notification, so
            // handlers see the new size.
            Pane.GraphicsProvider.UpdateForWindowSizeChanged(NewWidth, NewHeight);
            Pane.OnGraphicsSizeChanged(); // should generate event to container to update its version, if any, of graph size
        }
    }

    internal class IsKeyPressedRequest : FuncRequest
    {
        public IGraphicsPaneContainer PaneContainer { get; private set; }

        public object Key { get; set; }
        public bool Exclusive { get; set; }
        public bool Result { get; set; }

        public IsKeyPressedRequest(GraphicsPane p, IGraphicsPaneContainer pc) : base(p)
        {
            PaneContainer = pc;
        }
        public override void ProcessRequest()
        {
            // Result is only valid after the queue has processed this request.
            Result = PaneContainer.IsKeyPressed(Key, Exclusive);
        }
    }

    internal abstract class RequestBase
    {
        public abstract void ProcessRequest();

        public GraphicsPane Pane { get; }

        /// <summary>
        /// Defaults to false unless a subclass sets it.
        /// </summary>
        public bool RequiresSceneUpdate { get; protected set; } // true means needs current scene; false means doesn't care

        public RequestBase(GraphicsPane p)
        {
            Pane = p;
        }
        public override string ToString() { return GetType().Name; }

        /// <summary>
        /// The base request always passes the filter; subclasses override this to be dropped by the
        /// object filter.
        /// </summary>
        public virtual bool DoesRequestPassObjectFilter() { return true; }

        /// <summary>
        /// Virtual so a subclass can change how it is placed on the queue.
        /// </summary>
        public virtual void Enqueue(NQueue<RequestBase> q)
        {
            q.Enqueue(this);
        }

        /// <summary>
        /// Returns an empty list, never null, when obs is null. Every object passed in gets a
        /// tracker entry, possibly empty, as a side effect.
        /// </summary>
        protected List<IGraphicsEntity> GetGraphicsForObjects(
            IEnumerable<object> obs, GetGraphicsForObjectsReason reason = GetGraphicsForObjectsReason.None
            )
        {
            List<IGraphicsEntity> graphics = new List<IGraphicsEntity>();
            if (obs != null)
            {
                foreach (object ob in obs)
                {
                    // In autoscale mode, objects with no translator add nothing and get no tracker
                    // entry. In every other mode they are all tracked.
                    if (reason == GetGraphicsForObjectsReason.Autoscale)
                    {
                        // because some tracked graphical entities may be too large or too time consuming
                        // to compute, we want to make certain that, if they exist and we're doing autoscale,
                        // that they properly report their AABBs. Most entities can just do this from
                        // extracted graphics or whatever is in their set, but spheres and circles are always too
                        // big for that and clouds may produce too many points to quickly go. So we
                        // let the translator provide the entities to use for autoscale.

                        IGraphicsTranslator trans = Pane.TranslatorSet.GetTranslatorForObject(ob);
                        if (trans != null)
                        {
                            // NOTE: this will add an empty entry in the tracker for objects for
                            // which entity set exists but is empty. Shouldn't consume much memory tho.
                            GraphicsEntitySet entitySet = Pane.GetOrAddTrackedGraphicsEntitiesForObject(ob);
                            graphics.AddRange(trans.GetEntitiesForAutoscale(ob, entitySet));
                        }
                    }
                    else
                    {
                        // NOTE: this will add an empty entry in the tracker for objects for
                        // which entity set exists but is empty. Shouldn't consume much memory tho.
                        graphics.AddRange(Pane.GetOrAddTrackedGraphicsEntitiesForObject(ob).GetAllEntities().ToList());
                    }
                }
            }
            return graphics;
        }
    }

    internal class CancelCurrentPolySelectRequest : ActionRequest
    {
        public CancelCurrentPolySelectRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false; // Causes graphics to be regenerated
                                         // but whether they are needed or not,
                                         // may be expensive to regenerate (e.g.,
                                         // for clouds) and may happen at
                                         // any (near) time
        }
        public override void ProcessRequest()
        {
            Pane.GraphicsProvider.CancelCurrentPolySelect();
        }
    }

    internal class CompleteCurrentPolySelectRequest : ActionRequest
    {
        public GraphicalSelectionMethod SelMethod { get; set; }

        public CompleteCurrentPolySelectRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false; // Causes graphics to be regenerated
                                         // but whether they are needed or not,
                                         // may be expensive to regenerate (e.g.,
                                         // for clouds) and may happen at
                                         // any (near) time
        }
        public override void ProcessRequest()
        {
            Pane.GraphicsProvider.CompleteCurrentPolySelect(SelMethod);
        }
    }

    internal class DoMouseOverSelectionAtCurrentMousePosRequest : ActionRequest
    {
        public DoMouseOverSelectionAtCurrentMousePosRequest(GraphicsPane p) : base(p)
        {
            RequiresSceneUpdate = false; // Causes graphics to be regenerated
                                        // but whether they are needed or not,
                                        // may be expensive to regenerate (e.g.,
                                        // for clouds) and may happen at
                                        // any (near) time
        }
        public override void ProcessRequest()
        {
            Pane.GraphicsProvider.DoMouseOverSelectionAtCurrentMousePos();
        }
    }

    internal class EntityDragEventRequest : SelectionEventRequest
    {
        public IGraphicsEntity EntityToDrag { get; set; }
        public NVector3 StartPosWorld { get; set; }
        public NVector3 EndPosWorld { get; set; }

        public Ray SelRay { get; set; }

        public EntityDragEventRequest(GraphicsPane p, IGraphicsPaneContainer pc) : base(p, pc)
        {
        }

        public override string ToString()
        {
            return base.ToString() + ", " + (EntityToDrag?.GetType().Name ?? "null") + ", StartPosWorld=" + StartPosWorld.ToString() + ", EndPosWorld=" + EndPosWorld.ToString() +
                ", SelRay=" + (SelRay?.ToString() ?? "null");
        }

        public override void ProcessRequest()
        {
            // With no entity to drag, the container gets a null object and an index of -1, the
            // same default SelectedObInfo uses.
            PaneContainer.OnGraphicsPaneObjectDrag(EntityToDrag?.UserData, EntityToDrag?.UserIndex ?? -1, StartPosWorld, EndPosWorld, SelRay);
        }
    }

    internal class GraphicsResizedEventRequest : SelectionEventRequest
    {
        public GraphicsResizedEventRequest(GraphicsPane p, IGraphicsPaneContainer pc) : base(p, pc)
        {
        }
        public override void ProcessRequest()
        {
            PaneContainer.OnGraphicsSizeChanged();
        }
    }

    internal abstract class SelectionEventRequest : RequestBase
    {
        public IGraphicsPaneContainer PaneContainer { get; private set; }

        public SelectionEventRequest(GraphicsPane p, IGraphicsPaneContainer pc) : base(p)
        {
            PaneContainer = pc;
        }
        public override string ToString() { return GetType().Name; }

        protected SelectedObInfo ConvertSelectionInfoFromGraphicsToPanes(SelectedEntityInfo selEntityInfo)
        {
            // Each type check below overwrites selInfo, so if an info object matched more than one
            // check, the last matching block (mesh, then CAD model, then cloud, in reverse order)
            // decides the returned type.
            SelectedObInfo selInfo = null; // this will be replaced by a more detailed typed object
                                           // if the selection info subclasses are present
            if (selEntityInfo is SelectedCloudPointsInfo cloudInfo)
            {
                SelectedObCloudPointsInfo selPtInfo = new SelectedObCloudPointsInfo();
                selInfo = selPtInfo;
                // Copied into a new set, so later changes on the provider side do not show up in
                // the host's selection.
                selPtInfo.PointIndices = new HashSet<int>(cloudInfo.PointIndices);
            }

            if (selEntityInfo is SelectedCADModelInfo modelInfo)
            {
                SelectedObCADModelInfo ssInfo = new SelectedObCADModelInfo();
                selInfo = ssInfo;
                ssInfo.SelectedPointOnModel = modelInfo.SelectedPointOnModel;
                ssInfo.SelectedNormalOnModel = modelInfo.SelectedNormalOnModel;
                // The cache is static and keyed by the graphics sub-entity, so every pane and
                // every selection of the same sub-entity gets the same wrapper object back. That
                // keeps the host's identity checks and the tracker entry stable across repeated
                // picks.
                if (!_cachedCADModelEntityWrappers.TryGetValue(modelInfo.SubEntity, out CADModelEntityWrapper entWrap))
                {
                    entWrap = new CADModelEntityWrapper() { Entity = modelInfo.SubEntity.EntityInModel };
                    _cachedCADModelEntityWrappers[modelInfo.SubEntity] = entWrap;
                }
                else
                {
                    // update the ExtractResults as they come back from the provider,
                    // so the cached wrapper carries the latest extraction results
                    entWrap.Entity.ExtractResults = modelInfo.SubEntity.EntityInModel.ExtractResults;
                }
                // The wrapper is registered in the tracker with the sub-entity as its single
                // entity, so later lookups by the wrapper object find the graphics that were
                // picked. This is skipped if the wrapper is already tracked, so an existing set is
                // never replaced.
                if (!Pane.IsObjectInGraphicsEntityTracker(entWrap))
                {
                    GraphicsEntitySet setWrap = new GraphicsEntitySet();
                    setWrap.SetEntity(modelInfo.SubEntity);
                    Pane.SetTrackedEntitiesForObject(entWrap, setWrap);
                }
                ssInfo.SubEntity = entWrap;

                // A null edge point stays null rather than being wrapped.
                ssInfo.EdgePoint = modelInfo.EdgePoint != null ? new CADEdgePoint(modelInfo.EdgePoint) : null;
            }

            if (selEntityInfo is SelectedMeshInfo meshInfo)
            {
                SelectedObMeshInfo obMesh = new SelectedObMeshInfo();
                selInfo = obMesh; // could just use selInfo, but this pattern works for all sublasses of SelectedEntityInfo
                obMesh.SelectedVertexIndex = meshInfo.SelectedVertexIndex;
                obMesh.SelectedVertex = meshInfo.SelectedVertex;
                obMesh.SelectedFacetComputedNormal = meshInfo.SelectedFacetComputedNormal;
            }

            // if no subclass if info was present, then just return basic info
            if (selInfo == null)
            {
                selInfo = new SelectedObInfo();
            }

            selInfo.Ob = selEntityInfo?.Entity?.UserData;
            selInfo.Index = selEntityInfo?.Entity?.UserIndex ?? -1;
            selInfo.ExtractedGeom = selEntityInfo?.Entity?.ExtractedGeom;
            selInfo.SelectionPoint = selEntityInfo?.SelectionPoint ?? NVector3.Invalid;

            return selInfo;
        }

        private void AddEntityWrapperToPane(CADModelEntityWrapper entWrap)
        {
        }

        // reuses the wrapper objects for the "same" sub entity
        static Dictionary<IGraphicsCADModelEntity, CADModelEntityWrapper> _cachedCADModelEntityWrappers = new Dictionary<IGraphicsCADModelEntity, CADModelEntityWrapper>();
    }

    internal class SelectionFilesDroppedEventRequest : SelectionEventRequest
    {
        public IEnumerable<string> Files { get; set; }

        public SelectionFilesDroppedEventRequest(GraphicsPane p, IGraphicsPaneContainer pc) : base(p, pc)
        {
        }

        public override void ProcessRequest()
        {
            PaneContainer.OnGraphicsPaneFilesDropped(Files);
        }
    }

    internal class SelectionGeomSelectEventRequest : SelectionEventRequest
    {
        public List<SelectedEntityInfo> SelEntityInfoList { get; set; }
        public GraphicalSelectionMethod SelMethod { get; set; }
        public List<Ray> SelectionRays { get; set; }

        public SelectionGeomSelectEventRequest(GraphicsPane p, IGraphicsPaneContainer pc) : base(p, pc)
        {
        }

        public override string ToString()
        {
            return $"{base.ToString()}, {(SelEntityInfoList?.Count.ToString() ?? "0")} entities, {SelMethod}, SelRayCount={SelectionRays?.Count.ToString() ?? "null"}";
        }
        public override void ProcessRequest()
        {
            List<SelectedObInfo> pts = new List<SelectedObInfo>();
            if (SelEntityInfoList != null)
            {
                foreach (SelectedEntityInfo selEntityInfo in SelEntityInfoList)
                {
                    SelectedObInfo selInfo = ConvertSelectionInfoFromGraphicsToPanes(selEntityInfo);
                    // The conversion never returns null, so every input entry, null ones included,
                    // produces an output entry.
                    if (selInfo != null)
                    {
                        pts.Add(selInfo);
                    }
                }
            }
            // The container is called even when the list is null or empty, and then receives an
            // empty list rather than null.
            PaneContainer.OnGraphicsPaneObjectsGeomSelect(pts, SelMethod, SelectionRays);
        }
    }

    internal class SelectionMouseOverEventRequest : SelectionEventRequest
    {
        public SelectedEntityInfo SelEntityInfo { get; set; }
        public MouseOverEventType MouseOverEventType { get; set; }
        public Ray SelRay { get; set; }

        public SelectionMouseOverEventRequest(GraphicsPane p, IGraphicsPaneContainer pc) : base(p, pc)
        {
        }

        public override string ToString()
        {
            return $"{base.ToString()}, {SelEntityInfo?.GetType().Name ?? "null"}, {MouseOverEventType}, {SelRay?.ToString() ?? "null sel ray"}";
        }

        public override void ProcessRequest()
        {
            SelectedObInfo selInfo = ConvertSelectionInfoFromGraphicsToPanes(SelEntityInfo);
            PaneContainer.OnGraphicsPaneObjectMouseOver(selInfo, MouseOverEventType, SelRay);
        }
    }

    internal class SelectionMouseSelectEventRequest : SelectionEventRequest
    {
        public SelectedEntityInfo SelEntityInfo { get; set; }
        public GraphicalSelectionMethod SelMethod { get; set; }
        public Ray SelRay { get; set; }

        public SelectionMouseSelectEventRequest(GraphicsPane p, IGraphicsPaneContainer pc) : base(p, pc)
        {
        }

        public override string ToString()
        {
            return base.ToString() + ", " + (SelEntityInfo?.GetType().Name ?? "null") + ", " + SelMethod.ToString() + ", " + (SelRay?.ToString() ?? "null sel ray");
        }
        public override void ProcessRequest()
        {
            SelectedObInfo selInfo = ConvertSelectionInfoFromGraphicsToPanes(SelEntityInfo);
            PaneContainer.OnGraphicsPaneObjectMouseSelect(selInfo, SelMethod, SelRay);
        }
    }

    internal class SelectionPolySelectPointAddedRequest : SelectionEventRequest
    {
        public WindowPos PtLoc { get; set; }

        public SelectionPolySelectPointAddedRequest(GraphicsPane p, IGraphicsPaneContainer pc) : base(p, pc)
        {
        }

        public override string ToString()
        {
            return base.ToString() + ", " + PtLoc.x.ToString() + "," + PtLoc.y.ToString();
        }

        public override void ProcessRequest()
        {
            PaneContainer.OnGraphicsPanePolySelectPointAdded(PtLoc);
        }
    }

    /// <summary>
    /// Holds the graphics for one tracked object in four independent slots: lists by id, one
    /// unkeyed list, single entities by id, and one unkeyed entity. It also keeps representative
    /// objects by id plus one unkeyed object. Each slot is allocated lazily, so null means unused.
    /// </summary>
    public class GraphicsEntitySet
    {
        // NOTE that id flags may not seem necessary since each IGraphicsEntity has UserIdentifier properties fields, however,
        // when groups of entities are scanned by visualization updates, there's no way to find entities with matching
        // UserIdentifiers in the Pane without sifting through all the entities to find these, which can get time consuming
        // when there are complex translators with lots of entities. So here we can scan the small list of tracked graphics (per-object).

        Dictionary<int, List<IGraphicsEntity>> _entityLists;        // first nesting level = user defined side id's for side identification possibilities, each with associated list
        List<IGraphicsEntity> _entityList;                          // second nesting level = a simple list of entities with no side identification register
        Dictionary<int, IGraphicsEntity> _singleEntities;           // a set of single entities, each associated with a side id
        IGraphicsEntity _singleEntity;                              // third nesting level = a single graphical entity with no side identification register

        /// <summary>
        /// an optimization to look up representative data objects of tracked graphics for
        /// providers that need to get back a useful data object
        /// </summary>
        Dictionary<int, object> _objects;
        object _singleObject;

        /// <summary>
        /// Resets every slot to null, so Any() returns false until something is added again. Lists
        /// are also cleared in place, and any caller still holding one sees it empty.
        /// </summary>
        public void Clear()
        {
            if (_entityLists != null)
            {
                foreach (List<IGraphicsEntity> el in _entityLists.Values)
                {
                    el?.Clear();
                }
                _entityLists?.Clear();
                _entityLists = null;
            }

            _entityList?.Clear();
            _entityList = null;

            _singleEntities?.Clear();
            _singleEntities = null;

            _singleEntity = null;

            _objects?.Clear();
            _objects = null;

            _singleObject = null;
        }

        /// <summary>
        /// Counts representative objects as content too, so a set holding only an object still
        /// reports true.
        /// </summary>
        public bool Any()
        {
            if (_entityLists != null)
            {
                foreach (List<IGraphicsEntity> entList in _entityLists.Values)
                {
                    if ((entList?.Count ?? 0) > 0) return true;
                }
            }

            if ((_entityList?.Count ?? 0) > 0 || (_singleEntities?.Count ?? 0) > 0 || _singleEntity != null ||
                (_objects?.Count ?? 0) > 0 || _singleObject != null)
            {
                return true;
            }

            return false;
        }

        public List<IGraphicsEntity> GetOrAddEntityList(int id) { return GetOrAddEntityList(id, out _); }
        /// <summary>
        /// A key mapped to a null list is replaced with a new list and reported as added.
        /// </summary>
        public List<IGraphicsEntity> GetOrAddEntityList(int id, out bool addedNewList)
        {
            addedNewList = false;
            if (_entityLists == null)
            {
                _entityLists = new Dictionary<int, List<IGraphicsEntity>>();
            }
            List<IGraphicsEntity> entList = null;
            if (!_entityLists.TryGetValue(id, out entList) || entList == null)
            {
                entList = new List<IGraphicsEntity>();
                _entityLists[id] = entList;
                addedNewList = true;
            }
            return entList;
        }

        public List<IGraphicsEntity> GetEntityList(int id)
        {
            if (_entityLists == null) return null;
            List<IGraphicsEntity> entityList = null;
            // Unlike GetOrAddEntityList, a stored null list is returned as null, not replaced.
            if (!_entityLists.TryGetValue(id, out entityList)) return null;
            return entityList;
        }

        public void SetEntityList(int id, List<IGraphicsEntity> entList)
        {
            if (_entityLists == null)
            {
                _entityLists = new Dictionary<int, List<IGraphicsEntity>>();
            }
            // A null list may be stored; it is skipped when enumerating.
            _entityLists[id] = entList;
        }

        public List<IGraphicsEntity> GetOrAddEntityList() { return GetOrAddEntityList(out _); }
        public List<IGraphicsEntity> GetOrAddEntityList(out bool addedNewList)
        {
            addedNewList = false;
            if (_entityList == null)
            {
                _entityList = new List<IGraphicsEntity>();
                addedNewList = true;
            }
            return _entityList;
        }

        public List<IGraphicsEntity> GetEntityList()
        {
            return _entityList;
        }

        public void SetEntityList(List<IGraphicsEntity> entList)
        {
            _entityList = entList;
        }

        public IGraphicsEntity GetOrCreateEntity(int id, Func<IGraphicsEntity> creatorFunc) { return GetOrCreateEntity(id, creatorFunc, out _); }
        public IGraphicsEntity GetOrCreateEntity(int id, Func<IGraphicsEntity> creatorFunc, out bool createdNewEntity)
        {
            createdNewEntity = false;
            if (_singleEntities == null)
            {
                _singleEntities = new Dictionary<int, IGraphicsEntity>();
            }
            IGraphicsEntity singleEnt = null;
            // If creatorFunc returns null, nothing is stored and createdNewEntity stays false, so
            // the next call tries again.
            if (!_singleEntities.TryGetValue(id, out singleEnt) || singleEnt == null)
            {
                singleEnt = creatorFunc();
                if (singleEnt != null)
                {
                    _singleEntities[id] = singleEnt;
                    createdNewEntity = true;
                }
            }
            return singleEnt;
        }
        public IGraphicsEntity GetEntity(int id)
        {
            if (_singleEntities == null) return null;
            IGraphicsEntity entity = null;
            if (!_singleEntities.TryGetValue(id, out entity)) return null;
            return entity;
        }
        public void SetEntity(int id, IGraphicsEntity ent)
        {
            if (_singleEntities == null)
            {
                _singleEntities = new Dictionary<int, IGraphicsEntity>();
            }
            _singleEntities[id] = ent;
        }

        public IGraphicsEntity GetOrCreateEntity(Func<IGraphicsEntity> creatorFunc) { return GetOrCreateEntity(creatorFunc, out _); }
        public IGraphicsEntity GetOrCreateEntity(Func<IGraphicsEntity> creatorFunc, out bool createdNewEntity)
        {
            createdNewEntity = false;
            // Unlike the keyed overload, createdNewEntity is set to true even when creatorFunc
            // returns null. The creator then runs again on the next call.
            if (_singleEntity == null)
            {
                _singleEntity = creatorFunc();
                createdNewEntity = true;
            }
            return _singleEntity;
        }
        public IGraphicsEntity GetEntity()
        {
            return _singleEntity;
        }
        public void SetEntity(IGraphicsEntity ent)
        {
            _singleEntity = ent;
        }

        // enumerate all the entities- if there are lists, it will enumerate all (not null) entities in the list.
        // note that it is possible for a list to exist but be empty
        public IEnumerable<IGraphicsEntity> GetAllEntities()
        {
            if (_entityLists != null)
            {
                foreach (List<IGraphicsEntity> entList in _entityLists.Values)
                {
                    if (entList != null)
                    {
                        foreach (IGraphicsEntity ent in entList)
                        {
                            if (ent != null)
                            {
                                yield return ent;
                            }
                        }
                    }
                }
            }
            if (_entityList != null)
            {
                foreach(IGraphicsEntity ent in _entityList)
                {
                    if(ent!=null)
                    {
                        yield return ent;
                    }
                }
            }

            if(_singleEntities!=null)
            {
                foreach(IGraphicsEntity ent in _singleEntities.Values)
                {
                    if(ent != null)
                    {
                        yield return ent;
                    }
                }
            }

            if(_singleEntity != null)
            {
                yield return _singleEntity;
            }
        }

        public T GetObject<T>(int id) where T : class
        {
            // Allocating here ensures _objects exists when GetOrCreateObject writes to it after a
            // miss.
            if (_objects == null)
            {
                _objects = new Dictionary<int, object>();
            }
            if (!_objects.TryGetValue(id, out object ob))
            {
                return null;
            }
            // A stored object of another type yields null. GetOrCreateObject then overwrites it
            // with a newly created one.
            return ob as T;
        }
        public void SetObject(int id, object ob)
        {
            if (_objects == null)
            {
                _objects = new Dictionary<int, object>();
            }
            _objects[id] = ob;
        }
        public T GetOrCreateObject<T>(int id, Func<T> creatorFunc) where T : class { return GetOrCreateObject(id, creatorFunc, out _); }
        public T GetOrCreateObject<T>(int id, Func<T> creatorFunc, out bool createdNewObject) where T : class
        {
            createdNewObject = false;
            T ob = GetObject<T>(id);
            if (ob == null)
            {
                ob = creatorFunc();
                if (ob != null)
                {
                    _objects[id] = ob;
                    createdNewObject = true;
                }
            }
            return ob;
        }
        public T GetOrCreateObject<T>(Func<T> creatorFunc) where T : class { return GetOrCreateObject(creatorFunc, out _); }
        public T GetOrCreateObject<T>(Func<T> creatorFunc, out bool createdNewObject) where T : class
        {
            createdNewObject = false;
            // The stored object may be of a different type than T, so the cast can give null
            // without the creator running. A null creator result is reported as created and
            // retried on the next call.
            if (_singleObject == null)
            {
                _singleObject = creatorFunc();
                createdNewObject = true;
            }
            return _singleObject as T;
        }
    }

    /// <summary>
    /// A pane that does nothing, for tests. Queries return empty or default values, and every
    /// object passes the filter.
    /// </summary>
    public class GraphicsPaneTestDouble : IGraphicsPane
    {
        public string GPUName { get; private set; } = "unknown";
        public bool IsIntegratedGfx { get { return false; } }

        public object AttachPoint { get; }

        public void SetNavCubeText(string xPlus, string xMinus, string yPlus, string yMinus, string zPlus, string zMinus)
        {
        }

        public void AppendMeshToGraphic(object obj, NMesh toAppend)
        {
        }

        public void AddGraphicsForObjects(IEnumerable<object> objs)
        {
        }

        public void UpdateGraphicsForObjects(IEnumerable<object> objs, int updateLevel = GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, bool forceImmediate = false)
        {
        }

        public void RemoveGraphicsForObjects(IEnumerable<object> objs)
        {
        }

        public void RemoveAndUpdateGraphicsForObjects(IEnumerable<object> objs)
        {
        }

        public void RemoveAllGraphics()
        {
        }

        public List<object> GetObjectsWithGraphicsInPane()
        {
            // not an actual implementation of functionality just stub
            return new List<object>();
        }

        public void SetObjectFilter(IEnumerable<object> obs)
        {
        }

        public void AddToObjectFilter(IEnumerable<object> obs)
        {
        }

        public void RemoveFromObjectFilter(IEnumerable<object> obs)
        {
        }

        public HashSet<object> GetObjectFilter()
        {
            return new HashSet<object>();
        }

        public bool DoesObjectPassFilter(object ob)
        {
            return true;
        }

        public bool ShowNonComputedCloudsOnly { get; set; }

        public object LoadSceneObjectFromFile(string file)
        {
            return default(object);
        }

        public void SaveGraphicalCADEntitiesAsSceneObjects()
        {
        }

        public WindowRect? ComputeExtent(List<object> obs, List<Sphere> spheres, List<NVector3> pts, CameraState checkAtCameraState = null)
        {
            return default(WindowRect?);
        }

        public void DoMouseOverSelectionAtCurrentMousePos()
        {
        }

        public void UpdateForColorTheme()
        {
        }

        public void SetAttachPoint(object attachPoint)
        {
        }

        public UnitsProfile GraphicsUnitsProfile { get; }

        public bool VisualEffectsEnabled { get; set; }

        public bool EyeDomeLightingEnabled { get; set; }

        public SelectionModeFeatures MouseOverSelectionModeFeatures { get; set; }

        public SelectionModeFeatures MouseClickSelectionModeFeatures { get; set; }

        public SelectionModeFeatures GeomSelectionModeFeatures { get; set; }

        public bool ShowDiagnostics { get; set; }

        public bool ShowNavAxis { get; set; }

        public void SetNavAxisFrame(NTransform newTriadTransform)
        {
        }

        public bool ShowFPSMeter { get; set; }

        public Color BackgroundColor { get; set; }

        public DisplayMode DisplayMode { get; set; }

        public Color EdgeColor { get; set; }

        public Color HighlightColor { get; set; }

        public Color SelectColor { get; set; }

        public Color HighlectColor { get; set; }

        public Color SelectionBoxOutlineColor { get; set; }

        public Color SelectionBoxFillColor { get; set; }

        public Color PMITextColor { get; set; }

        public bool EnablePolySelect { get; set; }

        public bool EnableBoxSelect { get; set; }

        public bool EnableOrbitOperator { get; set; }

        public bool EnableOperators { get; set; }

        public void CompleteCurrentPolySelect(GraphicalSelectionMethod selMethod)
        {
        }

        public void CancelCurrentPolySelect()
        {
        }

        public IGraphicsTranslatorSet TranslatorSet { get; }

        public void DumpDiagnosticFile(string filePath) { }
        public void SetPresetView(PresetView pv, bool animate = true, NTransform relativeToFrame = null)
        {
        }

        public void SetProjection(Projection proj)
        {
        }

        public CameraState GetAutoscaledCamera(NVector3 viewDirection, NVector3 upDirection, List<object> obsToFit = null, List<Sphere> spheresToFit = null, List<NVector3> ptsToFit = null, double desiredPaddingInWindowUnits = double.NaN)
        {
            return null;
        }

        public CameraState GetCameraState()
        {
            return new CameraState();
        }

        public void SetCameraState(CameraState cs, double transitionTimeSecs = 0, double[] animationShape = null, bool stopInProgressAnimation = true)
        {
        }

        public void StopCameraAnimation()
        {
        }

        public void AutoScale(List<object> obs = null, List<Sphere> spheres = null, List<NVector3> pts = null, double desiredPaddingInWindowUnits = double.NaN)
        {
        }

        public void LookAt(NVector3 pt, double cameraTransitionTimeSecs)
        {
        }

        public System.Drawing.Image CaptureGraphicsToImage(double scaleFactor = 1.0)
        {
            return null;
        }

        public void SetClippingPlanes(IEnumerable<Plane> clippingPlanes)
        {
        }

        public WindowPos ConvertWorldToWindow(NVector3 worldPt)
        {
            return default(WindowPos);
        }

        public void PauseGraphicalUpdates()
        {
        }

        public void ResumeGraphicalUpdates()
        {
        }

        public void RequestSceneUpdate(bool forceHardRefresh = false) { }
        public void WaitForQueueToCatchUp()
        { }

        public double SelectionProximityInInches { get; set; }
    }

    public class SelectedObInfo
    {
        public object Ob;
        public int Index;
        public NVector3 SelectionPoint;
        public GeometryBase ExtractedGeom { get; set; }

        /// <summary>
        /// -1 marks that no index is set, matching the default used when converting selections.
        /// </summary>
        public SelectedObInfo() { Index = -1; }
    }
}
