/*
 * Wraps a MetrologyBuilding in view models and serves as the hub the UI binds to. It owns the
 * backplane, the view model manager and a refresh queue, and it creates its managers lazily on
 * first access. A document is built either fresh from a building or from a BlurSerializer stream,
 * where the saved schema number picks which legacy conversions run. Both paths end in CommonInit,
 * and StartFacade must then be called to resume the paused refresh and building-change queues and
 * to subscribe to settings and application events. Serialize writes fields in the same order the
 * deserializing constructor reads them, Merge folds another Facade into this one, and OnDispose
 * unhooks events and disposes what it owns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Sources;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.Instruments.PluginSupport;
using GARSALIA.Logging;
using Prism.Commands;
using Prism.Events;
using Prism.Ioc;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Data.Data;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.InstrumentInterfaces;
using UI.Interfaces.Managers;
using UI.Interfaces.Prompting;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using GeomColor = System.Windows.Media.Color;

namespace UI.BusinessLogic
{
    /// <summary>
    /// The primary interface component between the managed backend and the UI.
    /// The Facade _manages wrapping of the data model in view model wrappers,
    /// provides properties for bindable variables, keeps the state of the application and
    /// keeps track of the active file.
    /// </summary>
    [Blur("Facade", 21)]
    public class Facade : GarsaliaLightVmBase, IFacade, IBlurSerializable
    {
        /// <summary>
        /// Backing field for DocumentChangeCount; writes go through the property so that every
        /// change also clears CurrentDocumentHasAlreadyBeenBackedUp.
        /// </summary>
        private int _documentChangeCount;
        private readonly IManageThingViewModels _viewModelManager;
        /// <summary>
        /// Created paused in both constructors. Queued items are handed in batches to
        /// RefreshPacketHandler once StartFacade or ResumeUpdateResponse resumes the queue.
        /// </summary>
        private readonly NQueue<IRefreshable> _refreshQueue;
        private ICubbyViewModel              _root;
        /// <summary>
        /// True when the file's saved schema is below 9. It is read later in
        /// LegacyFileConversionsAfterBchResumed, because that conversion must wait until the
        /// building change queue is running.
        /// </summary>
        private readonly bool                _convertMeasurePerimToyTypes;
        /// <summary>
        /// Subscription tokens taken in StartFacade and disposed in OnDispose. In unit tests the
        /// StartFacade block is skipped, so the application-option, culture and file-protection
        /// tokens stay null.
        /// </summary>
        private          IDisposable         _promptingActiveStateChangedToken;
        private          IDisposable         _appOptionsChangedToken;
        private          IDisposable         _cultureChangedToken;
        private          IDisposable         _fileProtectionChangedToken;

        /// <summary>
        /// The write order here must match the read order in the protected constructor: building,
        /// root, view model manager, graphic settings, saved views, password guard, guard settings,
        /// project settings, project ID, and isolated toys. The reader reads the later fields only
        /// at certain schema values, so a field appended here needs a matching schema check on the
        /// read side.
        /// </summary>
        public void Serialize(BlurSerializer s)
        {
            s.Write(Building);

            s.Write(Root);
            s.Write(_viewModelManager);

            // Copies the live camera from the graphics pane into the settings just before they are
            // written, so the file keeps the current view. This dereference needs
            // MainGraphicsViewModel to be assigned.
            var state       = MainGraphicsViewModel.GraphicsPaneViewModel.GraphicsPane.GetCameraState();
            MainGraphicSettings.CameraState = state;
            s.Write(_mainGraphicSettings);
            s.WriteObjects(_savedCameraViews);
            s.Write(FileFunctionGuard);
            s.Write(FileFunctionSettings);
            s.Write(_projectSettings);
            s.Write(ProjectID);
            // Writes null unless IsolationCommand is an ExitIsolationCommand. The reader treats a
            // null dictionary as not being in isolation mode.
            s.WriteDictionaryObValue((IsolationCommand as ExitIsolationCommand)?.ToyVis);
        }
        public bool NotifyUserOfLegacyScanPassRefiltering { get; set; } = true;
        /// <summary>
        /// A new Guid for every instance. It is replaced by the stored value for files at schema 17
        /// or later, and UpdateProjectIdForNewFileName regenerates it.
        /// </summary>
        public Guid ProjectID { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Deserializing constructor. It reads the stream strictly in Serialize's order and
        /// branches on the saved schema to upgrade older files. Work that needs every object read,
        /// or needs the building change queue running, is deferred to OnDeserializationComplete.
        /// </summary>
        protected Facade(BlurSerializer s)
        {
            // Subscribes to a static event; OnDispose removes the handler.
            MemoryUtilities.OnLowSystemMemory += OnLowMemory;

            _refreshQueue = new NQueueAdvanced<IRefreshable>(RefreshPacketHandler, "Refresh Queue");
            // Refresh requests raised while the file is loading are held here until StartFacade
            // resumes the queue.
            _refreshQueue.Pause();

            // Example: a file saved at schema 12 gives _convertMeasurePerimToyTypes false (12 is
            // not below 9) and convertLegacyVmTypes true (12 is below 15), so the view model
            // manager is rebuilt from the two legacy dictionaries.
            var savedSchema = s.GetSavedSchema<Facade>(this);
            _convertMeasurePerimToyTypes = savedSchema < 9;
            var convertLegacyVmTypes = savedSchema < 15;

            State = new FacadeRunTimeState();
            // The building must be read first, because the backplane is constructed around it on
            // the next line.
            Building = (MetrologyBuilding)s.ReadObject();
            _backplane = new GARSALIA.Backplane.Backplane(Building);
            Root = (ICubbyViewModel)s.ReadObject();
            if (convertLegacyVmTypes)
            {
                // Before schema 15 the stream holds two separate lookups, cubby to view model and
                // toy to view model, instead of a manager object. Both are handed to a new
                // ViewModelManager together with the backplane.
                var legacyCubbyVms  = s.ReadGarsaliaThreadSafeDictionaryObOb<Cubby, ICubbyViewModel>();
                var legacyToyVms = s.ReadGarsaliaThreadSafeDictionaryObOb<Toy, IToyViewModel>();
                _viewModelManager = new ViewModelManager(legacyCubbyVms, legacyToyVms, _backplane);
            }
            else
            {
                // From schema 15 the manager is a serialized object. It still has to be given the
                // backplane built above.
                _viewModelManager = (IManageThingViewModels)s.ReadObject();
                // I need to call the following because the serializer sees _backplane and considers it serializable. 
                ((ViewModelManager)_viewModelManager).SetBackplane(_backplane);
            }

            // Created only after the view model manager exists. It is attached to the queue later
            // by ResumeBuildingChangeQueue.
            _buildingChangeHandler = CreateBuildingChangeHandler();
            _mainGraphicSettings   = (IGraphicSettings)s.ReadObject();
            // A null array leaves _savedCameraViews null; the SavedCameraViews getter then
            // supplies an empty collection.
            var savedViews = s.ReadObjectArray<ISavedCameraView>();
            if (savedViews != null)
                _savedCameraViews = new ObservableCollection<ISavedCameraView>(savedViews);

            // Below schema 2, a cloud view model whose toy is a MeasuredCloudToy is replaced by a
            // MeasuredCloudToyViewModel that keeps its point size, label size and special-color
            // flag. Cloud view models holding other toy types are left as they are.
            if (savedSchema < 2)
            {
                var cloudToyViewModels = ViewModelManager.AllToyViewModelsOfType<CloudToyViewModel>();
                foreach (var cloudToyViewModel in cloudToyViewModels)
                {
                    if (cloudToyViewModel.Toy is MeasuredCloudToy toy)
                    {
                        var measuredCloudToyViewModel = new MeasuredCloudToyViewModel(toy, this)
                                                        {
                                                            CloudPointSize    = cloudToyViewModel.CloudPointSize,
                                                            DimensionLabelSize = cloudToyViewModel.DimensionLabelSize,
                                                            UsingSpecialColor = cloudToyViewModel.UsingSpecialColor
                                                        };
                        ViewModelManager.ReplaceToyViewModels(cloudToyViewModel, measuredCloudToyViewModel);
                    }
                }
            }

            // The password guard is present in the stream only from schema 5 onward; older files
            // get a fresh guard.
            if (savedSchema > 4)
                FileFunctionGuard = (PasswordGuard)s.ReadObject();
            else
                FileFunctionGuard = new PasswordGuard();

            #region Convert old instrument types
            // Below schema 8, each InstrumentToyViewModelBase is swapped for an
            // InstrumentToyViewModel wrapping the same toy.
            if (savedSchema < 8)
            {
                var oldInstToyVms = ViewModelManager.AllToyViewModelsOfType<InstrumentToyViewModelBase>();
                foreach (var vm in oldInstToyVms)
                    ViewModelManager.ReplaceToyViewModels(vm, new InstrumentToyViewModel(vm.Toy, this));
            }
            #endregion

            // Below schema 10, only geometry construction view models whose behavior is
            // EdgePointBehavior are replaced with EdgePointViewModel; other constructions keep
            // their type.
            if (savedSchema < 10)
            {
                var edgeConstructionToyVms = ViewModelManager.AllToyViewModelsOfType<GeometryConstructionToyViewModel>().Where(gcvm => gcvm.Toy.Behavior is GARSALIA.Data.Metrology.Constructions.GeometryConstructions.EdgePointBehavior);
                foreach (var edgeFrameVm in edgeConstructionToyVms)
                    ViewModelManager.ReplaceToyViewModels(edgeFrameVm, new EdgePointViewModel(edgeFrameVm.Toy, this));
            }

            // Guard settings appear in the stream from schema 11; earlier files get default
            // settings and nothing is read.
            if (savedSchema < 11)
                FileFunctionSettings = new FunctionGuardSettings();
            else
                FileFunctionSettings = (FunctionGuardSettings)s.ReadObject();

            // Below schema 16 the field stays null. StartFacade, or the Settings getter, then
            // creates project settings lazily.
            if(savedSchema >= 16)
                _projectSettings = (ProjectSettings) s.ReadObject();

            // Below schema 17 the Guid from the property initializer is kept.
            if(savedSchema >= 17)
                ProjectID = s.Read<Guid>();

            // Below schema 18, each callout's absolute graphics anchor is converted to one
            // relative to its anchor drawing item. The item's view model must be a
            // DrawingGraphicalBaseToyViewModel for the cast to succeed.
            if (savedSchema < 18)
            {
                foreach (DrawingCalloutToyViewModel calloutVM in ViewModelManager.AllToyViewModelsOfType<DrawingCalloutToyViewModel>())
                {
                    DrawingGraphicalBaseToyViewModel drawingItem = (DrawingGraphicalBaseToyViewModel)ViewModelManager.ViewModelForToy(((DrawingCallout)calloutVM.Toy).GetDrawingItemForAnchor());
                    calloutVM.UpdateAbsoluteGraphicsAnchorToRelative(drawingItem);
                }
            }

            if(savedSchema >= 19)
            {
                // From schema 19 the isolated toys and their visibility states are restored. A
                // non-null dictionary puts the facade back into isolation mode through the
                // IsolationCommand setter.
                Dictionary<Toy, VisibilityState> isolatedToys = s.ReadDictionaryObValue<Toy, VisibilityState>();
                if(isolatedToys != null)
                {
                    IsolationCommand = new ExitIsolationCommand(this, isolatedToys);
                }
            }

            // Filled only for files below schema 21 and read once, inside the completion callback
            // below, keyed by the cubby that holds each frozen state.
            var oldToNewMap = new Dictionary<Cubby, FreezeOrThawOption>(); //This is only need pre schema 21 and will only be used in one place
            if (savedSchema < 21)
            {
                //new schema gets rid of a PlayList, old one remvos all of those, but doesn`t clear the links to those viewmodels, this will make it so the new ones don`t clash with the old ones.
                foreach (PlayFrozenState playFrozenState in Building.Root.GetDescendentToysOfType<PlayFrozenState>())
                {
                    // For each old frozen state, this records its FreezeOrThaw choice under its
                    // holding cubby, then drops the toy from the lookup. Dictionary.Add throws if
                    // two frozen states share the same holding cubby.
                    var playFrozenVm = (PlayFrozenStateViewModel)ViewModelManager.ViewModelForToy(playFrozenState);
                    Cubby container = playFrozenState.GetFirstHolderOfMe();
                    oldToNewMap.Add(container, playFrozenVm.FreezeOrThaw);
                    ViewModelManager.ToyLookup.Remove(playFrozenState);
                }
            }

            // Runs once the serializer has finished the whole object graph, so every view model
            // read from the stream exists when the Facade is assigned to it.
            s.OnDeserializationComplete(() =>
            {
                // The Facade reference is set on settings and on every cubby and toy view model
                // before the queue resumes, so handlers that run on building changes can reach it.
                Settings.SetFacade(this);
                ClrExtensions.ForEach(ViewModelManager.AllToyViewModels, vm => vm.Facade = this);
                ClrExtensions.ForEach(ViewModelManager.AllCubbyViewModels(), vm => vm.Facade = this);

                // This resumes the queue before StartFacade is ever called, so building changes
                // produced while reading are handled now.
                ResumeBuildingChangeQueue(); //this will call "OnWorkingFrameChanged" below
                // Waiting here ensures that view models for PlayFrozenStateWithInputBucket toys
                // created by those changes exist before the loop below casts them.
                WaitForBuildingChangeQueueToCatchUp();

                if(savedSchema < 21)
                {
                    //OnChange nothing will have happened, we need to manually correct those PlayFrozenStates
                    foreach(PlayFrozenStateWithInputBucket playFrozenState in Building.Root.GetDescendentToysOfType<PlayFrozenStateWithInputBucket>())
                    {
                        // Looks up the saved choice by the state's current holder. The indexer
                        // throws if that cubby was not recorded in oldToNewMap.
                        var currentContainer = playFrozenState.GetFirstHolderOfMe();
                        ((PlayFrozenStateViewModelWithInputBucket)ViewModelManager.ViewModelForToy(playFrozenState)).FreezeOrThaw = oldToNewMap[currentContainer];
                    }
                }

                // Runs only after every view model has its Facade and the queue has caught up,
                // matching the order Merge uses.
                ClrExtensions.ForEach(ViewModelManager.AllToyViewModels, vm => vm.OnFacadeAssigned());

                // Conversions here need the running queue; the second wait lets the changes they
                // cause be handled before the corruption check.
                LegacyFileConversionsAfterBchResumed(s.GetSavedSchema(typeof(Facade)));
                WaitForBuildingChangeQueueToCatchUp();

                // When FixCorruption returns true, a repair was made and is logged; loading
                // continues either way.
                if (((ViewModelManager)_viewModelManager).FixCorruption(this, true))
                    logger.Info("Facade cleanup was needed. If this was encountered in a file with no schema changes, it may be indicitive of a problem.");

                // Called last, after every step above that looks up view models by toy.
                ViewModelManager.ReleaseFossilizedLookups();
            });

            // Shared tail of both constructors; it needs Building and ViewModelManager to be set.
            CommonInit();
        }
        /// <summary>
        /// Legacy upgrades that must run after the building change queue has resumed and caught up;
        /// it is called from the deserialization completion callback.
        /// </summary>
        private void LegacyFileConversionsAfterBchResumed(int facadeSchema)
        {
            if (_convertMeasurePerimToyTypes)
                ConvertLegacyMeasurePerimeterToyVmTypes();

            if (facadeSchema < 20)
            {
                // Below schema 20, every scan pass view model is set to CannotShow. The list is
                // taken first so that setting the state does not disturb the enumeration.
                var scanPasses = ViewModelManager.AllToyViewModelsOfType<ScanPassToyViewModel>().ToList();
                foreach (var scanPass in scanPasses)
                    scanPass.VisibilityState = VisibilityState.CannotShow;
            }
        }
        private void ConvertLegacyMeasurePerimeterToyVmTypes()
        {
            // Materialized so that conversion does not alter the sequence being read; returns
            // early when there is nothing to convert.
            var legacyToyVms = ViewModelManager.AllToyViewModelsOfType<PlayMeasurePerimeterToyViewModel>().ToList();
            if (legacyToyVms.Count == 0)
                return;

            List<PlayMeasurePerimetersToyViewModel> newToys = legacyToyVms.Select(legacyToyVm => PlayPerimeterLegacyVmConverter.ConvertToNewType(this, legacyToyVm)).ToList();
        }

        /// <summary>
        /// PropertyChanged handler on the ApplicationSettings instance. Only the one property named
        /// in the event is copied. Example: a change to StripeHoleSize copies just that value into
        /// Building.SettingsBucket, while GeomExtractMaxTol goes to CAD analysis instead of the
        /// building. Names not listed fall through without effect.
        /// </summary>
        private void UpdateBuildingSettingsBucket(object sender, PropertyChangedEventArgs e)
        {
            string          propertyName = e.PropertyName;
            SettingsRepository buildingSettings = Building.SettingsBucket;
            var             appSettings  = OverwriteSettingsProfile<ApplicationSettings>.Instance;

            switch (propertyName)
            {
                case nameof(ApplicationSettings.GeomExtractMaxTol):
                    ProviderStubHub.CADAnalysis.GeomExtractMaxTolInches = appSettings.GeomExtractMaxTol;
                    break;
                case nameof(ApplicationSettings.PreserveRawDataOnSave):
                    buildingSettings.PreserveRawDataOnSave = appSettings.PreserveRawDataOnSave;
                    break;
                case nameof(ApplicationSettings.FilterMeltaRio):
                    buildingSettings.FilterMeltaRio = appSettings.FilterMeltaRio;
                    break;
                case nameof(ApplicationSettings.StripeMaxDeviation):
                    buildingSettings.StripeMaxDeviation = appSettings.StripeMaxDeviation;
                    break;
                case nameof(ApplicationSettings.StripeMaxPointSpacing):
                    buildingSettings.StripeMaxPointSpacing = appSettings.StripeMaxPointSpacing;
                    break;
                case nameof(ApplicationSettings.StripeHoleSize):
                    buildingSettings.StripeHoleSize = appSettings.StripeHoleSize;
                    break;
                case nameof(ApplicationSettings.StripeAngleFilter):
                    buildingSettings.StripeAngleFilter = appSettings.StripeAngleFilter;
                    break;
                case nameof(ApplicationSettings.NewCloudVoxelSize):
                    Building.SettingsBucket.DefaultVoxelSize = appSettings.NewCloudVoxelSize;
                    break;
                case nameof(ApplicationSettings.VoxelizeNewClouds):
                    Building.SettingsBucket.VoxelizeNewClouds = appSettings.VoxelizeNewClouds;
                    break;
                case nameof(ApplicationSettings.AutoExtractNominalGeometryForMeasuredFeatures):
                    buildingSettings.AutoExtractNominalGeometryForMeasuredFeatures = appSettings.AutoExtractNominalGeometryForMeasuredFeatures;
                    break;
            }
        }

        /// <summary>
        /// Raised through Settings.ProjectSettingsChanged; pushes the current face-direction flag
        /// into CAD analysis.
        /// </summary>
        private void UpdateCADSettingsBucket(object sender, EventArgs e)
        {
            ProviderStubHub.CADAnalysis.MatchFaceDirectionForProjection = Settings.MatchFaceDirectionForProjection;
        }

        private BuildingChangeHandler _buildingChangeHandler;
        /// <summary>
        /// Called once per constructor, after the view model manager exists.
        /// </summary>
        private BuildingChangeHandler CreateBuildingChangeHandler()
        {
            return new BuildingChangeHandler(this);
        }

        /// <summary>
        /// Fans the change out to every toy view model. It is reached from the
        /// OnPasswordProtectionChanged subscription made in StartFacade.
        /// </summary>
        public void OnProjectFileProtectionToggled()
        {
            foreach (var toyVM in ViewModelManager.AllToyViewModels)
            {
                toyVM.OnProjectFileProtectionToggled();
            }
        }

        /// <summary>
        /// Moves another facade's building contents and view models into this one, under the cubby
        /// holding parentToy, and returns that cubby. The steps are ordered. Both queues here are
        /// paused first, so no refresh runs on a half-merged tree. The incoming facade's queue is
        /// drained around each building operation. View models are re-pointed at this facade before
        /// the managers merge. The incoming facade's lookups and root are cleared at the end.
        /// </summary>
        public async Task<Cubby> Merge(IFacade facadeToMerge, Toy parentToy)
        {
            PauseBuildingChangeQueue();
            PauseUpdateResponse();

            //Pepare the building to be merged. This creates a new master correction set, moves the eligible toys into that set, tells
            //the remaining toys that are planned for deletion to not plan to do that and waits for the building to catch up
            facadeToMerge.Building.PrepareBuildingToBeMerged();
            // The preparation queues building changes on the incoming facade, and they must finish
            // before its lookups are released.
            facadeToMerge.WaitForBuildingChangeQueueToCatchUp();
            //Fossilize all ToyVm references at the merging facade, so that Delete building change to it will clear all the references to the merging building
            facadeToMerge.ViewModelManager.ReleaseFossilizedLookups();

            //Merge Building
            Building.MergeAnotherBuilding(parentToy, facadeToMerge.Building);

            #region Merge PlayList Items
            // MergeAnotherBuilding produces more changes on the incoming facade's queue, so it is
            // drained again before its view models are read.
            facadeToMerge.WaitForBuildingChangeQueueToCatchUp();
            //fossilize all toy vm references at the merging facade so that Delete building change to it will clear all the references to the merging building
            facadeToMerge.ViewModelManager.ReleaseFossilizedLookups();
            //Get the PlayList marked for final deletion after the merge
            ICubbyViewModel newPlayList = facadeToMerge.ViewModelManager.ViewModelForCubby(facadeToMerge.Building.ActivePlayList.GetFirstHolderOfMe());
            //Take the Children off of the PlayList marked for deltion after the merge
            ActivePlayList.AddChildren(newPlayList.Children.ToList());
            #endregion

            // Captured before the managers merge, so the list holds only the incoming view models;
            // it is reused below for OnFacadeAssigned.
            var allOtherViewModels = facadeToMerge.ViewModelManager.AllToyViewModels.ToList();

            //change the responsibility for refreshing the mainwindow viewmodel to this one
            allOtherViewModels.ForEach(vm => vm.Facade = this);
            // Cubby view models are re-pointed as well as toy view models, so refresh requests
            // from either reach this facade's queue.
            facadeToMerge.ViewModelManager.AllCubbyViewModels().ForEach(vm => vm.Facade = this);

            //Merge VM Managers
            _viewModelManager.Merge(facadeToMerge.ViewModelManager,facadeToMerge.Building);
            
            //Give it a 'go' again, since it was 'blocked' in the time between when it was constructed and it became able to refresh itself.
            ResumeBuildingChangeQueue();
            // Restarts the refresh queue first, then graphical updates.
            ResumeUpdateResponse();

            // As in loading, OnFacadeAssigned waits for the queue to catch up so the merged toys
            // are fully wrapped.
            WaitForBuildingChangeQueueToCatchUp();
            allOtherViewModels.ForEach(vm => vm.OnFacadeAssigned()); 

            // Blocks until the parent cubby has a view model, since the building change handler
            // may still be wrapping it.
            Cubby parentCubby = parentToy.GetFirstHolderOfMe();
            var parentVm = ViewModelManager.WaitForCubbyToBeWrapped(parentCubby);
              
            // Each child cubby of the parent is mapped to its view model and attached to the
            // parent view model.
            parentVm.AddChildren(parentCubby.Data.Children.Select(ViewModelManager.ViewModelForCubby).ToList());

            //Can't proceed until the AddChildren for the new guys is finished
            WaitForBuildingChangeQueueToCatchUp();

            // Graphics settings import is skipped in unit tests.
            if (!Globals.InUnitTest)
            {
                //Copy over the camera position and settings from the child to the parent
                GraphicSettings newFacadeMainGraphicSettings = (GraphicSettings)facadeToMerge.MainGraphicSettings;
                ((GraphicSettings)this.MainGraphicSettings).ImportMainGraphicsSettings(this, newFacadeMainGraphicSettings);
            }

            // With auto-extract on, each geometry construction that has no nominal is marked dirty
            // so the compute engine recomputes it. The Cast needs every such view model's toy to
            // be a GeometryConstruction.
            if(Building.SettingsBucket.AutoExtractNominalGeometryForMeasuredFeatures)
                ViewModelManager.AllToyViewModelsOfType<GeometryConstructionToyViewModel>().Select(tvm => tvm.GetToy()).Cast<GeometryConstruction>().Where(gc => gc.GetNominal() == null).ForEach(gc => Building.ComputeEngine.MarkDirty(gc, false));

            // Datums available for selection are refreshed from every toy under the parent; a
            // sweep is then requested so the compute engine can process the merged data.
            HashSet<IToyViewModel> vmHierarchyOfParentToy = parentCubby.GetViewModel(this).GetWrappedDescendantToyViewModels();
            WrappedDatumsMediator.UpdateAvailableDatums(vmHierarchyOfParentToy.Select(t => t.GetToy()).OfType<ICanBeDatum>());
            RequestSweep();

            // Callout view models are kept out of both the graphics object filter and the color
            // bar merge.
            IEnumerable<IToyViewModel> viewModelsExceptForCallouts = vmHierarchyOfParentToy.Where(vm => vm is not CalloutToyViewModelBase);
            MainGraphicsViewModel?.GraphicsPaneViewModel.GraphicsPane.AddToObjectFilter(viewModelsExceptForCallouts);
            ColorBarManager.MergeMenuAndColorBars(viewModelsExceptForCallouts.OfType<IProvideValuesForColorizedOutputVm>().ToList());

            //Clear Lookups of the builing that's about to go away. 
            //This will have the effect of giving up all the facade vm references, leaving the facade and the view models up to the garbage collector
            facadeToMerge.ViewModelManager.ToyLookup.Clear();
            facadeToMerge.ViewModelManager.CubbyLookup.Clear();
            ((Facade)facadeToMerge).Root = null;

            return parentCubby;
        }
        #region Constructors
        /// <summary>
        /// Begins a new document with an empty building
        /// </summary>
        public Facade(MetrologyBuilding building)
        {
            // Same static subscription as the deserializing constructor; OnDispose removes it.
            MemoryUtilities.OnLowSystemMemory += OnLowMemory;

            _refreshQueue = new NQueueAdvanced<IRefreshable>(RefreshPacketHandler, "Refresh Queue");
            // Held paused until StartFacade resumes it.
            _refreshQueue.Pause();

            //Create new instances of the guard information classes for the factory to fill in the need data
            FileFunctionGuard           = new PasswordGuard();
            FileFunctionSettings        = new FunctionGuardSettings();

            State = new FacadeRunTimeState();
            // A null argument yields a new empty building.
            Building = building ?? new MetrologyBuilding();
            // Apply settings that we need before we do anything else (ex: GDTEvaluationMethod).
            ApplyOneTimeSettings();

            _backplane        = new GARSALIA.Backplane.Backplane(Building);
            _viewModelManager = new ViewModelManager(_backplane);

            // LoadFilePath is consumed once and cleared so the next facade does not inherit it.
            // The FilePath setter ignores null, so with no pending path the file stays untitled.
            FilePath = LoadFilePath;
            LoadFilePath = null;

            // The root must be wrapped before the handler is created and before the root's
            // children are wrapped.
            Root = CubbyViewModel.WrapRootCubby(Building, this);

            _buildingChangeHandler = CreateBuildingChangeHandler();

            CubbyViewModel.WrapToysChildren(this, Root.GetToy(), null);

            CommonInit();
        }

        /// <summary>
        /// Builds the datum mediator from every datum-capable view model that exists now, creates
        /// the SPC manager, hooks the working-frame events and builds the exit-isolation command.
        /// The events are unhooked in OnDispose.
        /// </summary>
        private void CommonInit()
        {
            _wrappedDatumsMediator = new WrappedDatumsMediator(ViewModelManager.AllToyViewModelsOfType<ICanBeDatumViewModel>().Select(tVm => tVm.GetToy() as ICanBeDatum));
            _spcManager = new(this);

            // Register event handlers for the Building
            // ... For worLkging frame events...
            Building.Converter.OnWorkingFrameWillBeDeleted += WorkingFrameWillBeDeleted;
            Building.Converter.OnWorkingFrameChanged += OnWorkingFrameChanged;
            Building.Converter.OnWorkingFrameValidChanged += WorkingFrameValidChanged;


            // Can execute only while IsolationCommand is non-null; the IsolationCommand setter
            // raises CanExecuteChanged.
            OnExitIsolationMode = new DelegateCommand(() => IsolationCommand.Run(), () => InIsolationMode);
        }

        #endregion

        /// <summary>
        /// Runs the command directly through Do, passing the single frame toy as a one-item
        /// sequence.
        /// </summary>
        private void WorkingFrameWillBeDeleted(FrameToy frameToy)
        {
            new WorkingFrameWasDeletedCommand(this, frameToy.Yield()).Do();
        }

        /// <summary>
        /// Every toy view model is refreshed, and the old and new frame view models re-raise
        /// AdornmentIcon. If the old frame was invalid, its toast, which is keyed by the frame toy
        /// in WorkingFrameValidChanged, is dismissed. The navigation axis then follows the new
        /// frame.
        /// </summary>
        private void OnWorkingFrameChanged(FrameToy oldFrameToy, FrameToy newFrameToy)
        {
            ManageThingViewModelExtensions.RefreshAllToyVms(this);
            ViewModelManager.ViewModelForToy(oldFrameToy)?.RaisePropertyChanged(nameof(IToyViewModel.AdornmentIcon));
            ViewModelManager.ViewModelForToy(newFrameToy)?.RaisePropertyChanged(nameof(IToyViewModel.AdornmentIcon));

            if (!oldFrameToy.Valid)
                GarsaliaLightVmBase.Aggregator.GetEvent<KillToastEvent>().Publish(oldFrameToy);

            GraphicsPaneMgr.SetNavAxisFrame(newFrameToy.Frame);
        }

        /// <summary>
        /// Invalid frames raise an error toast whose ToastID is the frame toy. A later valid state,
        /// or a frame switch in OnWorkingFrameChanged, publishes KillToastEvent with the same toy
        /// to remove it.
        /// </summary>
        private static void WorkingFrameValidChanged(FrameToy frameToy)
        {
            if (!frameToy.Valid)
            {
                var payLoad = new ShowToastPayload(Strings.Invalid_Active_Frame, Strings.ActiveFrameInvalid, ToastSeverity.Error);
                payLoad.ToastDuration = TimeSpan.Zero;
                payLoad.ToastID       = frameToy;
                GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(payLoad);
            }
            else
            {
                GarsaliaLightVmBase.Aggregator.GetEvent<KillToastEvent>().Publish(frameToy);
            }
        }

        /// <summary>
        /// Apply users settings into the building.
        /// </summary>
        private void ApplyOneTimeSettings()
        {
            // Called only from the public constructor in this class, before the backplane exists.
            // A deserialized building therefore keeps the bucket values it was saved with, apart
            // from what StartFacade pushes later.
            var settingsBucket = Building.SettingsBucket;
            var userSettings   = OverwriteSettingsProfile<ApplicationSettings>.Instance;

            settingsBucket.GDTEvaluationMethod = OverwriteSettingsProfile<GDTSettings>.Instance.GDTEvaluationMethod;
            settingsBucket.GDTCrossSectionCriteriaTolerance = OverwriteSettingsProfile<GDTSettings>.Instance.CrossSectionCriteriaTolerance;
            settingsBucket.DefaultVoxelSize    = userSettings.NewCloudVoxelSize;
            settingsBucket.VoxelizeNewClouds   = userSettings.VoxelizeNewClouds;
            settingsBucket.PreserveRawDataOnSave = userSettings.PreserveRawDataOnSave;
            settingsBucket.FilterMeltaRio        = userSettings.FilterMeltaRio;
            settingsBucket.StripeMaxDeviation    = userSettings.StripeMaxDeviation;
            settingsBucket.StripeMaxPointSpacing = userSettings.StripeMaxPointSpacing;
            settingsBucket.StripeHoleSize        = userSettings.StripeHoleSize;
            settingsBucket.StripeAngleFilter     = userSettings.StripeAngleFilter;

            // Units come from the same application settings profile.
            Settings.SetUnits(OverwriteSettingsProfile<ApplicationSettings>.Instance);
        }

        /// <summary>
        /// Handles one batch from the refresh queue. Each item is wrapped in its own try/catch, so
        /// an exception is logged and the remaining items in the batch are still refreshed.
        /// </summary>
        private void RefreshPacketHandler(List<IRefreshable> refreshables)
        {
            foreach (IRefreshable refreshable in refreshables)
            {
                try
                {
                    refreshable.ProcessorRefresh();
                }
                catch (Exception ex)
                {
                    logger.Error($"Unable to refresh {refreshable}", ex);
                }
            }
        }

        /// <summary>
        /// Initialize this Façade. This must be called.
        /// </summary>
        public void StartFacade()
        {
            _refreshQueue.Resume();

            ResumeBuildingChangeQueue();

            // With no Injector, the logger stays null and CommandLogger returns null.
            _commandLogger = Injector?.GetInstance<ICommandLogger>();

            // Prompting turning on or off changes AllowUndoRedo, so its binding is refreshed.
            _promptingActiveStateChangedToken = PromptingManager.EventManager.Register(PromptingEvents.PromptingActiveStateChanged, () =>
                                                                                                                                   {
                                                                                                                                       RaisePropertyChanged(nameof(AllowUndoRedo));
                                                                                                                                   });

            // Unit tests skip the application-event subscriptions and the creation of project
            // settings.
            if (!Globals.InUnitTest)
            {
                _appOptionsChangedToken = Aggregator.GetEvent<ApplicationOptionChanged>().Subscribe(_ =>
                                                                                                    {
                                                                                                        ManageThingViewModelExtensions.RefreshAllToyVms(this);
                                                                                                    });
                _fileProtectionChangedToken = Aggregator.GetEvent<OnPasswordProtectionChanged>().Subscribe(_=> { OnProjectFileProtectionToggled(); });
                _cultureChangedToken = Globals.CultureChangedEvent.Register(CultureEvents.CultureHasChanged, _ =>
                {
                    foreach (var vm in ViewModelManager.AllToyViewModels)
                    {
                        var refreshable = vm as RefreshableVmBase;
                        refreshable?.OnCultureChanged();
                    }
                });

                // Created only when the file did not supply project settings; new documents always
                // reach this.
                _projectSettings ??= new(this);
            }

            // Pushes the whole current configuration once, then relies on the per-property
            // handlers below for later changes.
            UpdateBuildingForCurrentAppSettings();


            OverwriteSettingsProfile<ApplicationSettings>.Instance.PropertyChanged += UpdateBuildingSettingsBucket;
            OverwriteSettingsProfile<ApplicationSettings>.Reloaded += ApplicationSettingsReloaded;
            Settings.ProjectSettingsChanged += UpdateCADSettingsBucket;
        }

        /// <summary>
        /// Follows the reloaded application settings instead of the dropped ones.
        /// </summary>
        private void ApplicationSettingsReloaded(object sender, EventArgs e)
        {
            if (sender is ApplicationSettings dropped)
                dropped.PropertyChanged -= UpdateBuildingSettingsBucket;
            OverwriteSettingsProfile<ApplicationSettings>.Instance.PropertyChanged += UpdateBuildingSettingsBucket;
            UpdateBuildingForCurrentAppSettings();
        }

        /// <summary>
        /// Full push of the application, instrument and profile settings into CAD analysis and the
        /// building, unlike UpdateBuildingSettingsBucket, which copies one property at a time.
        /// </summary>
        private void UpdateBuildingForCurrentAppSettings()
        {
            ProviderStubHub.CADAnalysis.GeomExtractMaxTolInches = OverwriteSettingsProfile<ApplicationSettings>.Instance.GeomExtractMaxTol;
            ProviderStubHub.CADAnalysis.MatchFaceDirectionForProjection = Settings.MatchFaceDirectionForProjection;
            Building.SettingsBucket.AutoExtractNominalGeometryForMeasuredFeatures = OverwriteSettingsProfile<ApplicationSettings>.Instance.AutoExtractNominalGeometryForMeasuredFeatures;

            Building.SettingsBucket.DefaultTolerances = OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances;
            Building.SettingsBucket.CreateQuickMesh   = OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Instance.CreateQuickMesh;
            SettingsProfilesRepository.Instance.PushSettingsIntoBuilding(this);
        }


        private ICriteriaPanelViewModel _criteriaPanelViewModel;

        public ICriteriaPanelViewModel CriteriaPanelViewModel
        {
            get { return _criteriaPanelViewModel; }
            set
            {
                // Reference equality check, so assigning the same panel raises no notification.
                if (value == _criteriaPanelViewModel)
                    return;
                _criteriaPanelViewModel = value;
                RaisePropertyChanged(nameof(CriteriaPanelViewModel));
            }
        }

        private IMainGraphicsViewModel _mainGraphicsViewModel;

        /// <summary>
        /// Unlike the other panel properties, this setter raises no change notification.
        /// </summary>
        public IMainGraphicsViewModel MainGraphicsViewModel
        {
            get { return _mainGraphicsViewModel; }
            set { _mainGraphicsViewModel = value; }
        }

        public IToolsViewModel ToolsViewModel { get; set; }

        private IPropertyMap _propertyPanelViewModel;

        public IPropertyMap PropertyPanelViewModel
        {
            get { return _propertyPanelViewModel; }
            set
            {
                if (value == _propertyPanelViewModel)
                    return;
                _propertyPanelViewModel = value;
                RaisePropertyChanged(nameof(PropertyPanelViewModel));
            }
        }

        private ITreeViewModel _treeViewModel;

        public ITreeViewModel TreeViewModel
        {
            get { return _treeViewModel; }
            set
            {
                if (value == _treeViewModel)
                    return;
                _treeViewModel = value;
                RaisePropertyChanged(nameof(TreeViewModel));
            }
        }

        private IPlayListViewModel _playListViewModel;

        public IPlayListViewModel PlayListViewModel
        {
            get { return _playListViewModel; }
            set
            {
                if (value == _playListViewModel)
                    return;
                _playListViewModel = value;
                RaisePropertyChanged(nameof(PlayListViewModel));
            }
        }

        private readonly GARSALIA.Backplane.Backplane _backplane;
        public GARSALIA.Backplane.Backplane Backplane
        {
            get
            {
                return _backplane;
            }
        }

        /// <summary>
        /// Exposes the handler created in the constructors, typed as its interface.
        /// </summary>
        public IBuildingChangeHandler BuildingChangeHandler => _buildingChangeHandler;

        private ColorBarManager _colorBarManager;
        public IColorBarManager ColorBarManager
        {
            get
            {
                // Created on first read; the same pattern is used by the other lazy properties
                // below.
                return _colorBarManager ??= new ColorBarManager();
            }
        }

        private IProjectionPlaneSelector _projectionPlaneSelector;
        public IProjectionPlaneSelector ProjectionPlaneSelector
        {
            get { return _projectionPlaneSelector ??= new ProjectionPlaneManager(this); }
        }

        private WrappedDatumsMediator _wrappedDatumsMediator;
        /// <summary>
        /// Null until CommonInit runs at the end of either constructor.
        /// </summary>
        public IWrappedDatumsMediator WrappedDatumsMediator => _wrappedDatumsMediator;

        private SPCManager _spcManager;
        public ISPCManager SPCManager => _spcManager;


        /// <summary>
        /// Creates a new instrument and connects to it, according to the user's preferences
        /// </summary>
        public async Task AddDefaultInstrument()
        {
            var acceptablePlugin   = OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Instance.DefaultPluginAndInst;
            var addCmd             = new AddInstrumentCommand(this,acceptablePlugin);
            addCmd.CanUndo         = false;
            await addCmd.Run();
            WaitForBuildingChangeQueueToCatchUp();


            if (OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Instance.InstrumentAutoConnect && !Globals.InUnitTest)
            {
                // The as-cast yields null if the first created cubby's toy is not an Instrument;
                // that null is then passed in the connect list.
                var newInstrument    = addCmd.FirstNewCubbyCreated.GetToy() as Instrument;
                var connectCommand   = new ConnectInstrumentCommand(this, [newInstrument]);
                connectCommand.CanUndo = false;
                await connectCommand.Run();
                CommandRunner.WaitForQueueToEmpty();  //have to wait until everything finishes. Otherwise disposing the instrument in the manager 
                                                      //might get queued behind other commands and a later command may cause the instrument to go back
            }
        }


        /// <summary>
        /// A new project ID is issued only when a path already exists and the file name part
        /// differs, ignoring case. Example: dir1/Part.sai to dir2/PART.SAI keeps the ID, while
        /// dir1/Part.sai to dir1/Part2.sai replaces it.
        /// </summary>
        public void UpdateProjectIdForNewFileName(string newFileName)
        {
            if (!string.IsNullOrEmpty(_filePath) && string.Compare(Path.GetFileName(_filePath), Path.GetFileName(newFileName), StringComparison.OrdinalIgnoreCase) != 0)
                ProjectID = Guid.NewGuid();
        }

        private ICommandLogger _commandLogger;
        public ICommandLogger CommandLogger => _commandLogger;

        private ICadHelper _cadHelper;
        public ICadHelper CadHelper
        {
            get { return _cadHelper ??= new CadHelper(this); }
        }

        private GARSALIA.GraphicsPanes.IGraphicsPaneMgr _graphicsPaneMgr;
        public GARSALIA.GraphicsPanes.IGraphicsPaneMgr GraphicsPaneMgr
        {
            get
            {
                return _graphicsPaneMgr ??= new GARSALIA.GraphicsPanes.GraphicsPaneMgr();
            }
        }

        #region MainGraphicSettings

        private IGraphicSettings _mainGraphicSettings;
        public IGraphicSettings MainGraphicSettings
        {
            get
            {
                 // Shaded with edges and orthographic unless the file supplied settings.
                 return _mainGraphicSettings ??= new GraphicSettings(DisplayMode.ShadedWithEdges, Projection.Orthographic);
            }
        }
        #endregion


        private ObservableCollection<ISavedCameraView> _savedCameraViews;
        public ObservableCollection<ISavedCameraView> SavedCameraViews
        {
            get
            {
                // The collection expression creates an empty ObservableCollection.
                return _savedCameraViews ??= [];
            }
        }

        private ICommandBase _isolationCommand;
        /// <summary>
        /// A non-null command means isolation mode. The setter updates InIsolationMode and the exit
        /// command's CanExecute.
        /// </summary>
        public ICommandBase IsolationCommand
        {
            get { return _isolationCommand; }
            set
            {
                if (value == _isolationCommand)
                    return;
                _isolationCommand = value;

                RaisePropertyChanged(nameof(InIsolationMode));
                // The null check matters because the deserializing constructor sets
                // IsolationCommand before CommonInit creates the exit command.
                OnExitIsolationMode?.RaiseCanExecuteChangedOnUi();
            }
        }

        public bool InIsolationMode => IsolationCommand != null;
        public DelegateCommand OnExitIsolationMode { get; private set; }

        private EventAggregator _eventAggregator;
        public IEventAggregator EventAggregator
        {
            get { return _eventAggregator ??= new EventAggregator(); }
        }

        private ISelectionManager _selectionManager;
        public ISelectionManager SelectionManager
        {
            get { return _selectionManager ??= new SelectionManager(this); }
        }

        private IPromptingManager _promptingManager;
        public IPromptingManager PromptingManager
        {
            get { return _promptingManager ??= new PromptingManager(); }
        }

        /// <summary>
        /// Undo and redo are off while a prompt is active; StartFacade re-raises this when
        /// prompting toggles.
        /// </summary>
        public bool AllowUndoRedo => !PromptingManager.PromptingActive;
        


        private IUserActions _userActions;
        public IUserActions UserActions
        {
            get { return _userActions ??= new UserActions(this); }
        }

        private SurrogateCommandRunner _commandRunner;
        public IUndoRedoCommandRunner CommandRunner
        {
            get
            {
                // The Injector must be available on first access, since the runner is given a
                // service resolved from it.
                return _commandRunner ??= new SurrogateCommandRunner(this, GarsaliaLightVmBase.Injector.GetInstance<IManipulateCommandsToProvideUserExperience>());
            }
        }

        private IMeasurementManager _measurementManager;
        public IMeasurementManager MeasurementManager
        {
            get { return _measurementManager ??= new MeasurementManager(this); }
        }

        private IInstrumentManager _instManager;
        public IInstrumentManager InstManager
        {
            get
            {
                // Unit tests get a DummyInstrumentManager in place of the real manager.
                if (_instManager == null)
                {
                    if (Globals.InUnitTest)
                        _instManager = new DummyInstrumentManager(this);
                    else
                        _instManager = new InstrumentManager(this);
                }
                return _instManager;
            }
        }

        private PlayToysManager _playToysManager;
        public IPlayToysManager PlayToysManager
        {
            get { return _playToysManager ??= new PlayToysManager(this); }
        }


        /// <summary>
        /// Any assignment, even of the same value, clears the backed-up flag and raises a
        /// notification.
        /// </summary>
        public int DocumentChangeCount
        {
            get => _documentChangeCount;
            set
            {
                CurrentDocumentHasAlreadyBeenBackedUp = false;

                _documentChangeCount = value;

                RaisePropertyChanged(nameof(DocumentChangeCount));
            }
        }

        public bool CurrentDocumentHasAlreadyBeenBackedUp { get; set; }

        private FacadeContentInfo _facadeContentInfo;
        public IFacadeContentInfo FacadeContentInfo
        {
            get { return _facadeContentInfo ??= new FacadeContentInfo(this); }
        }

        public MetrologyBuilding Building { get; }

        public static string LoadFilePath { get; set; } //an object that wants to ride on the coat tails of the Facade constructor can stuff something in here, once.

        public IPasswordGuard             FileFunctionGuard    { get; }
        public IFunctionGuardSettings     FileFunctionSettings { get; }

        private string _filePath;
        /// <summary>
        /// Null and unchanged values are ignored. A change raises FilePathForDisplay, the property
        /// the UI shows.
        /// </summary>
        public string FilePath
        {
            get => _filePath;

            set
            {
                if (_filePath == value || value == null)
                    return;

                _filePath = value;
                RaisePropertyChanged(nameof(FilePathForDisplay));
            }
        }

        /// <summary>
        /// Three cases: no path gives the localized Untitled name plus ".sai", a writable file
        /// gives the path, and a read-only file gives the path formatted with the read-only
        /// wording.
        /// </summary>
        public string FilePathForDisplay
        {
            get
            {
                if (_filePath == null)
                    return Strings.Untitled + ".sai";

                if (!_fileIsReadOnly)
                    return _filePath;

                return string.Format(PropertyStrings._0___Read_Only_, _filePath);
            }
        }

        public IManageThingViewModels ViewModelManager { get { return _viewModelManager; } }

        private bool     _fileIsReadOnly;
        private FileStream _lockStream;
        /// <summary>
        /// Keeps the project file open for writing with FileShare.Read, so other openers may only
        /// read it. If opening fails, the file is marked read-only, the user is warned and no
        /// stream is kept. FilePathForDisplay is raised in every case. Nothing happens in unit
        /// tests or when a lock is already held.
        /// </summary>
        public void ObtainFileLock()
        {
            if (!Globals.InUnitTest && _lockStream == null)
            {
                try
                {
                    _fileIsReadOnly = false;
                    _lockStream     = File.Open(_filePath, FileMode.Open, FileAccess.Write, FileShare.Read);
                }
                catch
                {
                    _fileIsReadOnly = true;

                    string fileName = Path.GetFileName(FilePath);
                  Injector.GetInstance<IGarsaliaMessageBoxService>().ShowWarning(string.Format(PropertyStrings._0___is_Read_Only, fileName),
                                                                            string.Format(Strings.Changes_Will_Not_Be_Saved_to___0__, fileName),
                                                                            string.Format(PropertyStrings._0__is_in_use_in_another_instance_of_Inspire__You_can_only_save_changes_to_a_different_filename_, fileName));

                    ReleaseFileLock();
                }
                finally
                {
                    RaisePropertyChanged(nameof(FilePathForDisplay));
                }
            }
        }

        /// <summary>
        /// Can be called repeatedly; after the first call the stream is null and nothing more
        /// happens.
        /// </summary>
        public void ReleaseFileLock()
        {
            _lockStream?.Dispose();
            _lockStream = null;
        }

        private IClipboardBucket _clipboardBucket;
        public IClipboardBucket ClipboardBucket
        {
            get { return _clipboardBucket ??= new ClipboardBucket(this); }
        }

        /// <summary>
        /// Each of these properties navigates the prescribed children from Root, so they need Root
        /// to be set.
        /// </summary>
        public ICubbyViewModel ContextCubbyViewModel => Root.GetPrescribedChild(PrescribedChild.Context);
        public ICubbyViewModel DataNode              => ContextCubbyViewModel.GetPrescribedChild(PrescribedChild.DataNode);
        public ICubbyViewModel ActivePlayList        => ContextCubbyViewModel.GetPrescribedChild(PrescribedChild.ActivePlayList);


        public ICubbyViewModel Root
        {
            get { return _root; }
            // Private setter; Merge sets it to null on the facade being merged away.
            private set
            {
                _root = value;
                RaisePropertyChanged(nameof(Root));
            }
        }

        public event ContextChangedHandler OnUiContextChanged;
        private IToyViewModel _uiContext;
        public IToyViewModel UIContext
        {
            get { return _uiContext; }
            private set
            {
                if (value == _uiContext)
                    return;
                _uiContext = value;
                RaisePropertyChanged(nameof(UIContext));
                OnUiContextChanged?.Invoke();
            }
        }

        /// <summary>
        /// Sets the context and points the tree view at the cubby that holds the context toy; a
        /// null context clears the tree root.
        /// </summary>
        public void SetUIContext(IToyViewModel context)
        {
            UIContext = context;

            //Select the corresponding Cubby in the Tree View
            if (TreeViewModel != null)
            {
                TreeViewModel.TreeRoot = context == null ? null : ViewModelManager.ViewModelForCubby(context.GetToy().GetFirstHolderOfMe());
            }
        }

        private ProjectSettings _projectSettings;
        public IProjectSettings Settings => _projectSettings ??= new ProjectSettings(this);

        /// <summary>
        /// Forwards to the building's compute engine with an optional cancellation token.
        /// </summary>
        public void RequestSweep(CancellationToken cancellationToken = default(CancellationToken))
        {
            Building.ComputeEngine.RequestSweep(cancellationToken);
        }

        public void DemandSweep(CancellationToken cancellationToken = default(CancellationToken))
        {
            Building.ComputeEngine.DemandSweep(cancellationToken);
        }

        /// <summary>
        /// Shows a ten-second error toast when the system reports low memory.
        /// </summary>
        private static void OnLowMemory(object sender, EventArgs e)
        {
            var payLoad = new ShowToastPayload(Strings.Warning, Strings.LowMemoryWarning, ToastSeverity.Error);
            payLoad.ToastDuration = TimeSpan.FromSeconds(10);
            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(payLoad);
        }

        #region Disposal

        /// <summary>
        /// Handlers are unhooked first, so no event reaches an object that has already been
        /// disposed. The managers and panels follow. The building is disposed after the view models
        /// that wrap it, and the file lock is released last.
        /// </summary>
        protected override void OnDispose()
        {
            MemoryUtilities.OnLowSystemMemory -= OnLowMemory;

            OverwriteSettingsProfile<ApplicationSettings>.Instance.PropertyChanged -= UpdateBuildingSettingsBucket;
            OverwriteSettingsProfile<ApplicationSettings>.Reloaded                 -= ApplicationSettingsReloaded;
            Settings.ProjectSettingsChanged                                         -= UpdateCADSettingsBucket;

            // ... For working frame events...
            Building.Converter.OnWorkingFrameWillBeDeleted -= WorkingFrameWillBeDeleted;
            Building.Converter.OnWorkingFrameChanged       -= OnWorkingFrameChanged;
            Building.Converter.OnWorkingFrameValidChanged  -= WorkingFrameValidChanged;

            _promptingActiveStateChangedToken?.Dispose();
            _appOptionsChangedToken          ?.Dispose();
            _cultureChangedToken             ?.Dispose();
            _fileProtectionChangedToken      ?.Dispose();
            _promptingManager                ?.Dispose();
            _backplane                       ?.Dispose();

            _projectionPlaneSelector         ?.Dispose();
            _commandRunner                   ?.Dispose();
            _instManager                     ?.Dispose();
            _refreshQueue                    ?.Dispose();
            _playToysManager                 ?.Dispose();
            _userActions                     ?.Dispose();
            _cadHelper                       ?.Dispose();
            _spcManager                      ?.Dispose();

            // The logger is told the history is cleared before it is disposed.
            _commandLogger?.CommandHistoryCleared();
            _commandLogger                   ?.Dispose();

            _graphicsPaneMgr                 ?.Dispose();
            _cadHelper                       ?.Dispose();
            _selectionManager                ?.Dispose();

            // No null check: both constructors always assign this readonly field.
            _viewModelManager                .Dispose();
            _projectSettings                 ?.Dispose();
            PropertyPanelViewModel           ?.Dispose();
            CriteriaPanelViewModel           ?.Dispose();
            ToolsViewModel                   ?.Dispose();
            MainGraphicsViewModel            ?.Dispose();
            PlayListViewModel                ?.Dispose();
            TreeViewModel                    ?.Dispose();

            Building.Dispose();
            ReleaseFileLock();
        }
        #endregion

        /// <summary>
        /// With an open file, only the last non-simulated instrument is connected, and only when
        /// connect-on-open is enabled, not in a unit test, and that instrument is neither connected
        /// nor connecting. With no file and no startup file on disk, the default instrument is
        /// added on the thread pool.
        /// </summary>
        public async Task SetupInstrumentation()
        {
            if (_filePath != null)
            {
                var instrumentVmsToConnect = ViewModelManager.AllToyViewModelsOfType<InstrumentToyViewModel>().Where(inst => inst.Type != InstType.Sim).ToList();
                if (instrumentVmsToConnect.Any()
                 && OverwriteSettingsProfile<InstrumentAppDefaultSettings>.Instance.InstrumentConnectOnFileOpen
                 && !Globals.InUnitTest )
                {
                    var instVm = instrumentVmsToConnect.Last();
                    if(instVm.ConnectionInProgress == false && instVm.Connected == false)
                    {
                        //The major reason for this grouper is to prevent the command stack cleanup in
                        //UI.BusinessLogic.Commands.ConnectInstrumentCommand.Do from clearing the command stack after startup
                        //because the Command Runner has never gone idle. Other strategies were considered, one alternative
                        //would have been to find a way to wait for the command runner to at least go idle once if it never does.
                        //But I can't tell how long to wait if it never goes idle.
                        OperationGrouper operationGrouper = OperationGrouper.CaptureAllCommands(this, null);
                        var connectCommand = new ConnectInstrumentCommand(this, instVm.Toy.Yield().ToList());
                        await connectCommand.Run();
                        // The grouper captures the connect command's work and is closed with
                        // DoNothing.
                        await operationGrouper.Accept(AcceptAction.DoNothing);
                    }
                }
            }
            else if (!File.Exists(ApplicationRuntimeState.Instance.StartupFilePath))
            {
                await Task.Run(async () => { await ConnectInstrumentUserAction.AddDefaultInstrument(this); });
            }
        }

        /// <summary>
        /// Blocks the caller until the backplane's outgoing building-change queue has processed
        /// what is already queued.
        /// </summary>
        public void WaitForBuildingChangeQueueToCatchUp()
        {
            Backplane.BuildingChangeQueueOut.WaitForQueueToCatchUp();
        }

        //Pause the graphical updates, then wait for the refresh queue to catch up
        public void PauseUpdateResponse()
        {
            GraphicsPaneMgr.PauseGraphicalUpdates();
            _refreshQueue.WaitForQueueToCatchUp();
        }
        //Resume the refresh queue, then the graphical updates
        public void ResumeUpdateResponse()
        {
            _refreshQueue.Resume();
            GraphicsPaneMgr.ResumeGraphicalUpdates();
        }

        /// <summary>
        /// Blocks until queued refreshes have been handled.
        /// </summary>
        public void WaitForRefreshesToComplete()
        {
            _refreshQueue.WaitForQueueToCatchUp();
        }

        #region Queue Refreshble items

        /// <summary>
        /// Queued items are refreshed only while the queue is running; before StartFacade they are
        /// held.
        /// </summary>
        public void RequestRefresh(IRefreshable refreshable)
        {
            _refreshQueue.Enqueue(refreshable);
        }
        public void RequestRefresh(IEnumerable<IRefreshable> refreshables)
        {
            _refreshQueue.Enqueue(refreshables);
        }

        #endregion

        #region Building Change Queue manipulation

        public void PauseBuildingChangeQueue()
        {
            Backplane.BuildingChangeQueueOut.Pause();
        }

        /// <summary>
        /// The handler is attached to the queue before the queue resumes, so queued changes always
        /// have a consumer.
        /// </summary>
        public void ResumeBuildingChangeQueue()
        {
            BuildingChangeHandler.SetQueueHandler(Backplane.BuildingChangeQueueOut);
            Backplane.BuildingChangeQueueOut.Resume();
        }

        #endregion

        #region IUndoRedoCommandRunner methods

        /// <summary>
        /// Reading CommandRunner creates _commandRunner if needed, so the field is non-null on the
        /// next line; the throw is reached only if the getter returned null.
        /// </summary>
        public IRunnerCleaner AddRunner(IQueuedCommandRunner runner)
        {
            if (CommandRunner != null)
                return _commandRunner.SetActiveRunner(runner);

            throw new System.InvalidOperationException("Should never hit this");
        }
        /// <summary>
        /// Uses the field directly, so the runner must already exist. An unregistered runner causes
        /// the exception.
        /// </summary>
        public void RemoveRunner(IQueuedCommandRunner runner)
        {
            bool success =_commandRunner.RemoveRunner(runner);

            if(!success)
                throw new System.InvalidOperationException("Asked to remove an IUndoRedoCommandRunner that wasn't in the Facade.ActiveRunner._runners");
        }

        public IFacadeRunTimeState State { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Collects the measurement targets of the play toys in the active playlist, skipping those
        /// whose target is null.
        /// </summary>
        public List<IMeasurementTarget> GetMeasurableFeatures()
        {
            var playToys = PlayToysManager.ActivePlayList.GetPlayToys();
            return playToys.OfType<PlayMeasurementTarget>().Where(t => t.GetMeasurementTarget() != null).Select(t => t.GetMeasurementTarget()).ToList();
        }

        #endregion

        /// <summary>
        /// A single static logger shared by all facades.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("Facade");


    }
}
