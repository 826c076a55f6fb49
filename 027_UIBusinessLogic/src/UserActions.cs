/*
 * Creates one instance of every menu and ribbon user action, against a single facade, and exposes
 * each one through a get-only property. Menus and the ribbon then bind to the same shared objects.
 * The constructor builds all actions first, then registers a culture observer, then subscribes to
 * three change events. The license and SPC-context events re-query CanExecute on every listed
 * action, while the UI-context event re-queries only the two cross-section extraction actions.
 * Culture changes and disposal do not use a fixed list: they find the actions by reflecting over
 * this object's public properties. OnDispose undoes the subscriptions, ends the observer and
 * disposes the subscribing actions.
 */
using System;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using static GARSALIA.Core.Globals;

namespace UI.BusinessLogic
{
    /// <summary>
    /// Acts as the single owner of the action objects it creates. The instance must reach
    /// OnDispose, or the static license-event subscription keeps it and every action alive for the
    /// life of the process.
    /// </summary>
    public class UserActions : GarsaliaLightVmBase, IUserActions
    {
        /// <summary>
        /// Registration handle returned by CultureChangedEvent.Register. It stays null until
        /// CreateObservers runs, and OnDispose disposes it to stop culture callbacks into a
        /// disposed object.
        /// </summary>
        private IDisposable _languageObserver;

        /// <summary>
        /// The same facade reference that every action receives. It is kept so the event handlers
        /// can be removed from SPCManager and OnUiContextChanged in OnDispose.
        /// </summary>
        private readonly IFacade _facade;

        #region IMenuUserActions Implemented Properties

        /// <summary>
        /// Each action property is a get-only auto-property assigned exactly once in the
        /// constructor. The properties must stay public and readable, because CreateObservers and
        /// OnDispose find the actions through GetType().GetProperties() rather than through a list.
        /// </summary>
        public IMenuUserAction CutToClipboardUserAction { get; }

        public IMenuUserAction CopyToClipboardUserAction { get; }

        public IMenuUserAction PasteFromClipboardUserAction { get; }

        public IMenuUserAction ClearClipboardUserAction { get; }

        public IMenuUserAction SelectAllUserAction { get; }

        public IMenuUserAction DeselectAllUserAction { get; }

        public IMenuUserAction DeleteSelectedObjectsUserAction { get; }

        public IMenuUserAction DeleteCloudPointsUserAction { get; }

        public IMenuUserAction FreezeAllUserAction { get; }

        public IMenuUserAction GroupUserAction { get; }

        public IMenuUserAction UngroupUserAction { get; }

        public IMenuUserAction OpenFileUserAction { get; }

        public IMenuUserAction OpenSampleFileUserAction { get; }

        public IMenuUserAction OpenRecentUserAction { get; }

        public IMenuUserAction OpenImportRecentUserAction { get; }

        public IMenuUserAction PushToCriteriaPanelUserAction { get; }

        public IMenuUserAction RemoveUnMeasuredFeaturesUserAction { get; }

        public IMenuUserAction MakeOffsetCopiesUserAction { get; }

        public IMenuUserAction ForceRefreshUserAction { get; }

        public IMenuUserAction OnThingChangeSelectedToysAndSweepUserAction { get; }

        public IMenuUserAction MakeCloudFromCloudPointsUserAction { get; }

        public IMenuUserAction InvertCloudSelectionUserAction { get; }

        #endregion

        #region IRibbonUserActions implemented properties

        /// <summary>
        /// Actions declared as ISubscribingUserAction are the ones whose disposal matters. The
        /// dispose loop tests the runtime object, so an action declared as IUserAction whose class
        /// implements ISubscribingUserAction is still disposed.
        /// </summary>
        public IUserAction ImportCADUserAction { get; }

        public ISubscribingUserAction ReverseCadFacesUserAction { get; }

        public ISubscribingUserAction DeleteCadFacesUserAction { get; }

        public ISubscribingUserAction CreateCadFromFacesUserAction { get; }

        public ISubscribingUserAction ExtractMultipleHolesFromCadUserAction { get; }

        public ISubscribingUserAction MirrorCadUserAction { get; }

        public ISubscribingUserAction PushToPropertiesPanelUserAction { get; }


        public ISubscribingUserAction AddScaleBarUserAction { get; }

        public IUserAction AddCalloutUserAction { get; }

        public IUserAction AddRegionalCalloutUserAction { get; }

        public IUserAction CreateReportUserAction { get; }

        public IUserAction CreateSPCReportUserAction { get; }

        public IUserAction AddCrossSectionUserAction { get; }

        public IUserAction AddQuickDrawingUserAction { get; }

        public IUserAction AddDrawingUserAction { get; }

        public IUserAction AddTitlePageUserAction { get; }

        public IUserAction LoadTitlePageUserAction { get; }

        public IUserAction AddPageLayoutUserAction { get; }

        public IUserAction LoadPageLayoutUserAction { get; }

        public ISubscribingUserAction ExtractFromCadUserAction { get; }

        public ISubscribingUserAction ExtractFromCloudUserAction { get; }

        public IUserAction ExtractFeaturesFromCrossSectionUserAction { get; }

        public IUserAction ExtractFeaturesFromCrossSectionUsingPointsUserAction { get; }

        public ISubscribingUserAction AddRelationshipAlignUserAction { get; }

        public ISubscribingUserAction AddQuickAlignUserAction { get; }

        public ISubscribingUserAction AddRpsAlignUserAction { get; }

        public ISubscribingUserAction AddFrameAlignUserAction { get; }

        public ISubscribingUserAction AddBestFitPtsToPtsAlignUserAction { get; }

        public ISubscribingUserAction AddCloudToCADUserAction { get; }

        public IUserAction AddCloudToCloudAlignUserAction { get; }

        public ISubscribingUserAction AddNetworkAlignUserAction { get; }

        public ISubscribingUserAction AddDatumAlignmentUserAction { get; }

        public IUserAction AddLinearDimensionUserAction { get; }

        public IUserAction AddAngularDimensionUserAction { get; }

        public IUserAction AddCircularPatternDimensionToyUserAction { get; }

        public IUserAction AddComparisonUserAction { get; }

        public ISubscribingUserAction AddDriftCheckUserAction { get; }

        public ISubscribingUserAction AddAutomeasureUserAction { get; }

        public IUserAction AddFrameWizardUserAction { get; }

        public IUserAction AddPointProjectorUserAction { get; }

        public IUserAction AddIntersectorUserAction { get; }

        public IUserAction MergeCloudsUserAction { get; }

        public IUserAction AddWatchWindowUserAction { get; }

        public IUserAction AddMeasurementTriggerUserAction { get; }

        public ISubscribingUserAction PointInstrumentUserAction { get; }

        public ISubscribingUserAction PointInstrumentAndMeasureUserAction { get; }

        public ISubscribingUserAction SimulateMeasurementsWithInstrumentUserAction { get; }

        public ISubscribingUserAction QuickComparisonUserAction { get; }

        public IUserAction AddMeshMakerUserAction { get; }

        public IUserAction AddCriteriaWindowUserAction { get; }

        public IUserAction AddCaliperUserAction { get; }

        public IUserAction RemoveBoundaryPointsUserAction { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// facade must be non-null and must already have Building.DataNode available, because the
        /// ImportCAD construction below dereferences that chain straight away. A throw there
        /// happens before any event subscription, so nothing is left registered.
        /// </summary>
        public UserActions(IFacade facade)
        {
            _facade = facade;

            // The holder is resolved once here, not when the import runs. The second argument is
            // passed as null.
            ImportCADUserAction = new ImportCADUserAction(facade, null, _facade.Building.DataNode.GetToy().GetFirstHolderOfMe());
            // The CAD face actions are built first, in the same order the two refresh handlers
            // later walk them.
            ReverseCadFacesUserAction = new ReverseCadFacesUserAction(facade);
            DeleteCadFacesUserAction = new DeleteCadFacesUserAction(facade);
            // Some classes are written with a namespace prefix and others are not. The prefix
            // picks the type out of several imported namespaces, so keep it if you move or rename
            // a class.
            CreateCadFromFacesUserAction = new BusinessLogic.Commands.CreateCadFromFacesUserAction(facade);
            ExtractMultipleHolesFromCadUserAction = new ExtractHolesFromCadUserAction(facade);
            MirrorCadUserAction = new Commands.CAD.MirrorCadUserAction(facade);

            AddScaleBarUserAction = new AddScaleBarUserAction(facade);
            AddCalloutUserAction = new AddCalloutUserAction(facade);
            AddRegionalCalloutUserAction = new AddRegionalCalloutUserAction(facade);

            // Clipboard, selection, deletion, freezing and grouping actions back the menu
            // properties. Each gets the same facade, so they all act on the same document state.
            CutToClipboardUserAction = new CutToClipboardUserAction(facade);
            CopyToClipboardUserAction = new CopyToClipboardUserAction(facade);
            PasteFromClipboardUserAction = new PasteFromClipboardUserAction(facade);
            ClearClipboardUserAction = new ClearClipboardUserAction(facade);
            SelectAllUserAction = new SelectAllUserAction(facade);
            DeselectAllUserAction = new DeselectAllUserAction(facade);
            DeleteSelectedObjectsUserAction = new DeleteSelectedObjectsUserAction(facade);
            DeleteCloudPointsUserAction = new DeleteCloudPointsUserAction(facade);
            FreezeAllUserAction = new FreezeAllUserAction(facade);
            GroupUserAction = new GroupUserAction(facade);
            UngroupUserAction = new UngroupUserAction(facade);

            OpenFileUserAction = new OpenFileUserAction(facade);
            OpenSampleFileUserAction = new OpenSampleFileUserAction(facade);
            // Unlike their neighbours, these two recent-file actions take no facade. Whatever they
            // work on does not come from this instance.
            OpenRecentUserAction = new OpenRecentUserAction();
            OpenImportRecentUserAction = new ImportRecentUserAction();

            // PushToPropertiesPanel is declared with the ribbon properties but is typed
            // ISubscribingUserAction, so OnDispose will dispose it together with the other
            // subscribing actions.
            PushToPropertiesPanelUserAction = new PushToPropertiesPanelUserAction(facade);
            PushToCriteriaPanelUserAction = new PushToCriteriaPanelUserAction(facade);

            CreateReportUserAction = new CreateReportUserAction(facade);
            CreateSPCReportUserAction = new CreateSPCReportUserAction(facade);
            AddCrossSectionUserAction = new AddCrossSectionUserAction(facade);

            // One AddDrawingUserAction class serves four properties, and only the
            // NewDrawingSettings differ between them. This quick variant is the only one that sets
            // QuickDrawing to true. The plain Standard drawing leaves QuickDrawing at the value
            // NewDrawingSettings gives it by default.
            AddQuickDrawingUserAction = new AddDrawingUserAction(facade, new NewDrawingSettings()
            {
                DrawingType = DrawingType.Standard,
                QuickDrawing = true
            });

            AddDrawingUserAction = new AddDrawingUserAction(facade, new NewDrawingSettings()
            {
                DrawingType = DrawingType.Standard
            });

            // Title pages and page layouts reuse AddDrawingUserAction, with DrawingType set to
            // Titlepage or PageLayout. Loading an existing title page or layout is handled by
            // separate classes.
            AddTitlePageUserAction = new AddDrawingUserAction(facade, new NewDrawingSettings()
            {
                DrawingType = DrawingType.Titlepage
            });

            // _facade and facade are the same reference at this point, so the load actions share
            // state with every other action.
            LoadTitlePageUserAction = new LoadTitlePageUserAction(_facade);

            AddPageLayoutUserAction = new AddDrawingUserAction(facade, new NewDrawingSettings()
            {
                DrawingType = DrawingType.PageLayout
            });

            LoadPageLayoutUserAction = new LoadPageLayoutUserAction(_facade);

            ExtractFromCadUserAction = new ExtractFromCadUserAction(facade);
            ExtractFromCloudUserAction = new ExtractFromCloudUserAction(facade);

            ExtractFeaturesFromCrossSectionUserAction = new Commands.UserActions.ExtractFeaturesFromCrossSectionUserAction(facade);

            ExtractFeaturesFromCrossSectionUsingPointsUserAction = new Commands.UserActions.ExtractFeaturesFromCrossSectionUsingPointsUserAction(facade);

            // Several alignment properties hold classes whose names differ from the property name.
            // For example, AddRelationshipAlignUserAction holds an
            // AddRelationshipAlignmentUserAction. Search by class when tracing behaviour.
            AddQuickAlignUserAction = new Commands.AlignmentUserActions.AddQuickAlignUserAction(facade);
            AddRelationshipAlignUserAction = new Commands.AlignmentUserActions.AddRelationshipAlignmentUserAction(facade);
            AddRpsAlignUserAction = new Commands.AlignmentUserActions.AddRpsAlignUserAction(facade);
            AddFrameAlignUserAction = new Commands.AlignmentUserActions.AddFrameAlignUserAction(facade);
            AddBestFitPtsToPtsAlignUserAction = new Commands.AlignmentUserActions.AddBestFitPtsToPtsAlignUserAction(facade);
            AddCloudToCADUserAction = new Commands.AlignmentUserActions.AddCloudToCADAlignmentUserAction(facade);
            AddCloudToCloudAlignUserAction = new Commands.AlignmentUserActions.AddCloudToCloudAlignmentUserAction(facade);
            AddNetworkAlignUserAction = new Commands.AlignmentUserActions.AddNetworkAlignmentUserAction(facade);
            AddDatumAlignmentUserAction = new Commands.AlignmentUserActions.AddDatumAlignmentUserAction(facade);

            // Dimension, comparison and cleanup actions. RemoveUnMeasuredFeatures is built here,
            // but it is exposed as a menu property.
            AddLinearDimensionUserAction = new Commands.DimensionUserActions.AddLinearDimensionUserAction(facade);
            AddAngularDimensionUserAction = new Commands.DimensionUserActions.AddAngularDimensionUserAction(facade);
            AddCircularPatternDimensionToyUserAction = new AddCircularPatternDimensionToyUserAction(facade);
            AddComparisonUserAction = new AddComparisonUserAction(facade);
            RemoveUnMeasuredFeaturesUserAction = new RemoveUnMeasuredFeaturesUserAction(facade);

            // The drift-check and automeasure actions are subscribing actions, so OnDispose will
            // dispose them.
            AddDriftCheckUserAction = new AddDriftCheckUserAction(facade);
            AddAutomeasureUserAction = new AddAutomeasureUserAction(facade);

            MakeOffsetCopiesUserAction = new MakeOffsetCopiesUserAction(facade);
            AddFrameWizardUserAction = new AddFrameWizardUserAction(facade);
            PointInstrumentUserAction = new PointInstrumentUserAction(facade);
            // Two of the three instrument actions come from the Instruments namespace.
            // SimulateMeasurementsWithInstrumentUserAction holds a
            // SimulateMeasurementWithInstrumentUserAction (singular Measurement).
            PointInstrumentAndMeasureUserAction = new Commands.Instruments.PointInstrumentAndMeasureUserAction(facade);
            SimulateMeasurementsWithInstrumentUserAction = new Commands.Instruments.SimulateMeasurementWithInstrumentUserAction(facade);

            AddPointProjectorUserAction = new AddPointProjectorUserAction(facade);

            AddIntersectorUserAction = new Commands.UserActions.AddIntersectorUserAction(facade);

            MergeCloudsUserAction = new MergeCloudsUserAction(facade);
            ForceRefreshUserAction = new ForceRefreshUserAction(facade);
            // The OnThingChangeSelectedToysAndSweepUserAction property holds a RecomputeUserAction
            // instance.
            OnThingChangeSelectedToysAndSweepUserAction = new RecomputeUserAction(facade);

            AddWatchWindowUserAction = new AddWatchWindowUserAction(facade);

            AddMeasurementTriggerUserAction = new AddMeasurementTriggerUserAction(facade);

            QuickComparisonUserAction = new QuickComparisonUserAction(facade);

            AddMeshMakerUserAction = new AddMeshMakerUserAction(facade);

            // Cloud-point actions for the menu: build a new cloud from points, and invert the
            // current cloud selection.
            MakeCloudFromCloudPointsUserAction = new MakeCloudFromCloudPointsUserAction(facade);
            InvertCloudSelectionUserAction = new InvertCloudSelectionUserAction(facade);

            AddCriteriaWindowUserAction = new Commands.UserActions.AddCriteriaWindowUserAction(facade);

            RemoveBoundaryPointsUserAction = new RemoveBoundaryPointsUserAction(facade);

            AddCaliperUserAction = new Commands.UserActions.AddCaliperUserAction(facade);

            // This must run after every property is assigned. The culture callback reads the
            // properties when it fires, but registering earlier would let a culture change during
            // construction see null properties and skip them.
            CreateObservers();

            // Subscriptions come last because each handler dereferences the action properties, and
            // those would be null earlier. Inspire.OnLicenseStateChanged is static, so this
            // handler roots the instance until OnDispose removes it.
            Inspire.OnLicenseStateChanged += InspireOnOnLicenseStateChanged;
            _facade.SPCManager.SPCContextChanged += SPCManagerOnSPCContextChanged;
            _facade.OnUiContextChanged += FacadeOnOnUiContextChanged;
        }

        /// <summary>
        /// A UI context change only affects the two cross-section extraction actions, so only they
        /// re-query CanExecute. The handler runs on whichever thread raises OnUiContextChanged.
        /// </summary>
        private void FacadeOnOnUiContextChanged()
        {
            ExtractFeaturesFromCrossSectionUserAction.RaiseCanExecuteChanged();
            ExtractFeaturesFromCrossSectionUsingPointsUserAction.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// Ignores islicensed and makes each listed action re-query its own CanExecute, which can
        /// read the license state itself. It runs synchronously on the raising thread. Every listed
        /// action's class must implement IAsyncCommand, or the explicit cast throws
        /// InvalidCastException and the actions after it are skipped. The list is written out by
        /// hand in constructor order and mirrors the SPC handler's list, so a new action must be
        /// added to both.
        /// </summary>
        private void InspireOnOnLicenseStateChanged(bool islicensed)
        {
            ((IAsyncCommand) ImportCADUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) ReverseCadFacesUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) DeleteCadFacesUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) CreateCadFromFacesUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) ExtractMultipleHolesFromCadUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) MirrorCadUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddScaleBarUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddCalloutUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddRegionalCalloutUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) CutToClipboardUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) CopyToClipboardUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) PasteFromClipboardUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) ClearClipboardUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) SelectAllUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) DeselectAllUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) DeleteSelectedObjectsUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) DeleteCloudPointsUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) FreezeAllUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) GroupUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) UngroupUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) OpenFileUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) OpenSampleFileUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) OpenRecentUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) OpenImportRecentUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) PushToPropertiesPanelUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) PushToCriteriaPanelUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) CreateReportUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) CreateSPCReportUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddCrossSectionUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddQuickDrawingUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddDrawingUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddTitlePageUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) LoadTitlePageUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddPageLayoutUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) LoadPageLayoutUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) ExtractFromCadUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) ExtractFromCloudUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) ExtractFeaturesFromCrossSectionUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) ExtractFeaturesFromCrossSectionUsingPointsUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddQuickAlignUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddRelationshipAlignUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddRpsAlignUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddFrameAlignUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddBestFitPtsToPtsAlignUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddCloudToCADUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddCloudToCloudAlignUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddNetworkAlignUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddDatumAlignmentUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddLinearDimensionUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddAngularDimensionUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddCircularPatternDimensionToyUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddComparisonUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) RemoveUnMeasuredFeaturesUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddDriftCheckUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddAutomeasureUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) MakeOffsetCopiesUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddFrameWizardUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) PointInstrumentUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) PointInstrumentAndMeasureUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) SimulateMeasurementsWithInstrumentUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddPointProjectorUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddIntersectorUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) MergeCloudsUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) ForceRefreshUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) OnThingChangeSelectedToysAndSweepUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddWatchWindowUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddMeasurementTriggerUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) QuickComparisonUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddMeshMakerUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) MakeCloudFromCloudPointsUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) InvertCloudSelectionUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) AddCriteriaWindowUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand) RemoveBoundaryPointsUserAction).RaiseCanExecuteChanged();
            ((IAsyncCommand)AddCaliperUserAction).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// sender and eventArgs are not used. Any SPC context change triggers the same full
        /// refresh.
        /// </summary>
        private void SPCManagerOnSPCContextChanged(object sender, EventArgs eventArgs)
        {
            // BeginInvoke queues the refresh onto the Dispatcher's thread and returns without
            // waiting. SPCContextChanged can therefore be raised from any thread, but the
            // CanExecute re-evaluation happens later, after the raiser has continued.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Unlike the license handler, this one calls RaiseCanExecuteChanged through the
                // declared interfaces, with no IAsyncCommand cast.
                ImportCADUserAction.RaiseCanExecuteChanged();
                ReverseCadFacesUserAction.RaiseCanExecuteChanged();
                DeleteCadFacesUserAction.RaiseCanExecuteChanged();
                CreateCadFromFacesUserAction.RaiseCanExecuteChanged();
                ExtractMultipleHolesFromCadUserAction.RaiseCanExecuteChanged();
                MirrorCadUserAction.RaiseCanExecuteChanged();
                AddScaleBarUserAction.RaiseCanExecuteChanged();
                AddCalloutUserAction.RaiseCanExecuteChanged();
                AddRegionalCalloutUserAction.RaiseCanExecuteChanged();
                CutToClipboardUserAction.RaiseCanExecuteChanged();
                CopyToClipboardUserAction.RaiseCanExecuteChanged();
                PasteFromClipboardUserAction.RaiseCanExecuteChanged();
                ClearClipboardUserAction.RaiseCanExecuteChanged();
                SelectAllUserAction.RaiseCanExecuteChanged();
                DeselectAllUserAction.RaiseCanExecuteChanged();
                DeleteSelectedObjectsUserAction.RaiseCanExecuteChanged();
                DeleteCloudPointsUserAction.RaiseCanExecuteChanged();
                FreezeAllUserAction.RaiseCanExecuteChanged();
                GroupUserAction.RaiseCanExecuteChanged();
                UngroupUserAction.RaiseCanExecuteChanged();
                OpenFileUserAction.RaiseCanExecuteChanged();
                OpenSampleFileUserAction.RaiseCanExecuteChanged();
                OpenRecentUserAction.RaiseCanExecuteChanged();
                OpenImportRecentUserAction.RaiseCanExecuteChanged();
                PushToPropertiesPanelUserAction.RaiseCanExecuteChanged();
                PushToCriteriaPanelUserAction.RaiseCanExecuteChanged();
                CreateReportUserAction.RaiseCanExecuteChanged();
                CreateSPCReportUserAction.RaiseCanExecuteChanged();
                AddCrossSectionUserAction.RaiseCanExecuteChanged();
                AddQuickDrawingUserAction.RaiseCanExecuteChanged();
                AddDrawingUserAction.RaiseCanExecuteChanged();
                AddTitlePageUserAction.RaiseCanExecuteChanged();
                LoadTitlePageUserAction.RaiseCanExecuteChanged();
                AddPageLayoutUserAction.RaiseCanExecuteChanged();
                LoadPageLayoutUserAction.RaiseCanExecuteChanged();
                ExtractFromCadUserAction.RaiseCanExecuteChanged();
                ExtractFromCloudUserAction.RaiseCanExecuteChanged();
                ExtractFeaturesFromCrossSectionUserAction.RaiseCanExecuteChanged();
                ExtractFeaturesFromCrossSectionUsingPointsUserAction.RaiseCanExecuteChanged();
                AddQuickAlignUserAction.RaiseCanExecuteChanged();
                AddRelationshipAlignUserAction.RaiseCanExecuteChanged();
                AddRpsAlignUserAction.RaiseCanExecuteChanged();
                AddFrameAlignUserAction.RaiseCanExecuteChanged();
                AddBestFitPtsToPtsAlignUserAction.RaiseCanExecuteChanged();
                AddCloudToCADUserAction.RaiseCanExecuteChanged();
                AddCloudToCloudAlignUserAction.RaiseCanExecuteChanged();
                AddNetworkAlignUserAction.RaiseCanExecuteChanged();
                AddDatumAlignmentUserAction.RaiseCanExecuteChanged();
                AddLinearDimensionUserAction.RaiseCanExecuteChanged();
                AddAngularDimensionUserAction.RaiseCanExecuteChanged();
                AddCircularPatternDimensionToyUserAction.RaiseCanExecuteChanged();
                AddComparisonUserAction.RaiseCanExecuteChanged();
                RemoveUnMeasuredFeaturesUserAction.RaiseCanExecuteChanged();
                AddDriftCheckUserAction.RaiseCanExecuteChanged();
                AddAutomeasureUserAction.RaiseCanExecuteChanged();
                MakeOffsetCopiesUserAction.RaiseCanExecuteChanged();
                AddFrameWizardUserAction.RaiseCanExecuteChanged();
                PointInstrumentUserAction.RaiseCanExecuteChanged();
                PointInstrumentAndMeasureUserAction.RaiseCanExecuteChanged();
                SimulateMeasurementsWithInstrumentUserAction.RaiseCanExecuteChanged();
                AddPointProjectorUserAction.RaiseCanExecuteChanged();
                AddIntersectorUserAction.RaiseCanExecuteChanged();
                MergeCloudsUserAction.RaiseCanExecuteChanged();
                ForceRefreshUserAction.RaiseCanExecuteChanged();
                OnThingChangeSelectedToysAndSweepUserAction.RaiseCanExecuteChanged();
                AddWatchWindowUserAction.RaiseCanExecuteChanged();
                AddMeasurementTriggerUserAction.RaiseCanExecuteChanged();
                QuickComparisonUserAction.RaiseCanExecuteChanged();
                AddMeshMakerUserAction.RaiseCanExecuteChanged();
                MakeCloudFromCloudPointsUserAction.RaiseCanExecuteChanged();
                InvertCloudSelectionUserAction.RaiseCanExecuteChanged();
                AddCriteriaWindowUserAction.RaiseCanExecuteChanged();
                RemoveBoundaryPointsUserAction.RaiseCanExecuteChanged();
                // Keep this list in step with the license handler's list. The actions are named
                // one by one, so a new property is not refreshed unless it is added in both
                // places.
                AddCaliperUserAction.RaiseCanExecuteChanged();
            }));
        }

        #endregion

        #region Creation and monitoring of vmProperties

        /// <summary>
        /// Registers a culture-change callback that pushes OnCultureChanged to every action, so the
        /// actions can refresh culture-dependent state.
        /// </summary>
        private void CreateObservers()
        {
            // On each culture change, the callback's argument v is ignored. GetProperties()
            // returns the public properties, including inherited ones, and every readable one is
            // read through its getter. Values that are not IUserAction at runtime, and null
            // values, are dropped; for example, an AddDrawingUserAction instance passes the
            // filter. Fields such as _facade are never seen, so an action reachable only through a
            // field gets no culture notification. A getter that throws surfaces as a
            // TargetInvocationException and stops the remaining notifications.
            _languageObserver = CultureChangedEvent.Register(CultureEvents.CultureChanged, v =>
                GetType()
                    .GetProperties()
                    .Where(p => p.CanRead)
                    .Select(p => new { p, value = p.GetValue(this) as IUserAction })
                    .Where(b => b.value != null)
                    .Select(c => c.value)
                    .ForEach(p => p?.OnCultureChanged()));
        }

        #endregion

        #region Dispose

        /// <summary>
        ///     Do the actual clean-up job to dispose the object
        /// </summary>
        protected override void OnDispose()
        {
            // Handlers are removed before anything is disposed, so an event arriving mid-dispose
            // cannot refresh actions that are already disposed. SPC refreshes that are already
            // queued with BeginInvoke can still run afterwards.
            _facade.SPCManager.SPCContextChanged -= SPCManagerOnSPCContextChanged;
            _facade.OnUiContextChanged -= FacadeOnOnUiContextChanged;

            // Removing the static license subscription is what releases this instance from
            // Inspire's event list. Without it, the instance and all its actions stay reachable.
            Inspire.OnLicenseStateChanged -= InspireOnOnLicenseStateChanged;

            // This null-conditional call covers the case where CreateObservers never assigned the
            // handle.
            _languageObserver?.Dispose();

            // Disposes only the property values whose runtime object implements
            // ISubscribingUserAction, which is the same reflection approach CreateObservers uses.
            // Other actions are left undisposed. A null property is filtered out, and a Dispose
            // that throws stops the loop before the remaining actions are disposed.
            GetType().GetProperties()
                .Where(p => p.CanRead)
                .Select(p => new { p, value = p.GetValue(this) as ISubscribingUserAction })
                .Where(a => a.value != null)
                .Select(a => a.value)
                .ForEach(p => p.Dispose());

            // The base cleanup runs last, after this class has released its own subscriptions and
            // actions.
            base.OnDispose();
        }

        #endregion
    }
}
