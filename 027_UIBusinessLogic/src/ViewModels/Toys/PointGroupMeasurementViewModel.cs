/*
 * Backs the property panel for a point-group measurement toy. It covers editing the reference
 * (touchstone) points, pointing the instrument at a selected reference point, making the
 * references the measurement target, editing the tolerance and refreshing the measurement cycles.
 * Both construction paths end in CommonInitialization: the toy/facade constructor calls it
 * directly, and the deserializing constructor leaves it to OnFacadeAssigned. That step subscribes
 * to instrument-connection events and to selection changes in the reference list. OnDeleted and
 * OnDispose drop both subscriptions, and OnRestored takes them up again. The tolerance is created
 * lazily from application defaults and is written by Serialize.
 */
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Tolerance;
using UI.Injection;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using EnumerableExtensions = GARSALIA.Core.IEnumerableExtensions;
using ToyWithToleranceAdapter = UI.BusinessLogic.ViewModels.Tolerance.ToyWithToleranceAdapter;
namespace UI.BusinessLogic.ViewModels.Toys {
  /// <summary>
  /// Schema version 1 is what the constructor checks; streams saved below version 1 carry an extra
  /// double ahead of the tolerance.
  /// </summary>
  [Blur( "PointGroupMeasurementViewModel", 1 )]
  public abstract class PointGroupMeasurementViewModel<TGroupMeas> : MeasurementTargetViewModel<TGroupMeas>, IPointGroupMeasurementViewModel
    where TGroupMeas : PointGroupMeasurement {
    #region Member Variables

    private PromptInputsWrapper _inputBucketsWrapper;
    private EditLinearToleranceButtonViewModel _editTolerance;
    private PointGroupMeasurementReferenceBindable _touchstonePoints;
    private MeasurementCyclesBindable _measurementCyclesBindable;

    /// <summary>
    /// Selection-change subscription on the reference list; null whenever not listening, which lets
    /// StartListening and StopListening be called repeatedly.
    /// </summary>
    private IDisposable _listener;
    /// <summary>
    /// InstrumentConnectedEvent subscription; same null-means-not-subscribed rule as _listener.
    /// </summary>
    private IDisposable _instrumentConnectedEventToken;
    #endregion

    #region Method

    /// <summary>
    /// Reads in the same order Serialize writes: base data, then for old schemas one legacy double,
    /// then the tolerance object. No subscriptions are made here; they start once OnFacadeAssigned
    /// runs.
    /// </summary>
    protected PointGroupMeasurementViewModel( BlurSerializer s ) : base( s ) {
      var ver = s.GetSavedSchema<PointGroupMeasurementViewModel<TGroupMeas>>( this );

      if ( ver < 1 ) {
        // Def tol used to be calculated from another field, but is now stored here
        s.ReadDouble();
      }

      _toleranceDeviation = (ISetToleranceDeviation)s.ReadObject();
    }


    /// <summary>
    /// Writes _toleranceDeviation as it stands, including when GetTolerance was never called; the
    /// field order must stay in step with the deserializing constructor.
    /// </summary>
    public override void Serialize( BlurSerializer s ) {
      base.Serialize( s );
      s.Write( _toleranceDeviation );
    }

    public override void OnFacadeAssigned() {
      base.OnFacadeAssigned();
      CommonInitialization();
    }

    protected PointGroupMeasurementViewModel( TGroupMeas toy, IFacade facade )
      : base( toy, facade ) {
      CommonInitialization();
    }
    #endregion

    #region Event Handlers

    /// <summary>
    /// Subscriptions are dropped before the base deletion runs, so no event refreshes a deleted
    /// view model.
    /// </summary>
    public override void OnDeleted() {
      StopListening();
      base.OnDeleted();
    }

    public override void OnRestored() {
      base.OnRestored();
      StartListening();
    }

    /// <summary>
    /// Reuses OnDeleted so disposing also releases both subscriptions.
    /// </summary>
    protected override void OnDispose() {
      OnDeleted();
      base.OnDispose();
    }
    #endregion

    #region Helper Method

    /// <summary>
    /// Starting to listen first forces creation of the reference-list wrapper, whose selection is
    /// observed.
    /// </summary>
    private void CommonInitialization() {
      StartListening();
      IsFrozenDisplay = GetFrozenDisplayProperty();
    }

    #endregion

    #region Visuals

    [Property( Group.None, true, 5, preferedTemplate: "BoolEntryLabelLeft" )]
    public BoolValue IsFrozenDisplay { get; set; }

    public override string IconResource => "Measurement";

    [Container(Group.ReferencePoints, order:50)]
    public ContainerDetail ReferencePointsContainer => _referencePointsContainer ?? ( _referencePointsContainer = new ContainerDetail {
      IsExpanded = true,
      IsContentLocked = () => Toy.Locked,
    } );
    private ContainerDetail _referencePointsContainer;
    #endregion

    #region Bindables

    [Property( Group.ReferencePoints, editable: false, composite: CompositeGroup.GroupMeasurementBaselineReferences )]
    public ButtonValue SetReferenceAsTargetButtonValue => _setReferenceAsTargetButtonValue ?? ( _setReferenceAsTargetButtonValue =
      new ButtonValue(
        () => string.Empty,
        () => PropertyStrings.Make_Measurement_Target,
        tooltip: DisplayPropertyTooltip.None,
        HorizontalAlignment.Left ) {
          OnUserClicked = () => new SetMeasurementTargetCommand( Facade, Toy.GetInstrument(), Toy.GetTouchstoneBucket(), true, false ),
          EnabledCheck = () => this.InstrumentReference?.Connected ?? false,
        } );

    private ButtonValue _setReferenceAsTargetButtonValue = null;

    /// <summary>
    /// Prompter that contains the UI for editing the reference points
    /// </summary>
    [Property( Group.ReferencePoints, editable: false, composite: CompositeGroup.GroupMeasurementBaselineReferences )]
    public PromptInputsWrapper TouchStoneBucketWrappedPhysicalToys => _inputBucketsWrapper ??= new PromptInputsWrapper(
      Facade,
      () => Toy.Yield(),
      targets => Toy.GetTouchstoneBucket().YieldList(),
      targets => new List<IPromptStep> { new AddTouchstoneInputsStep( Facade, () => Toy ) },
      () => PropertyStrings.PointGroup,
      () => PromptingStrings.SelectDriftCheckReferencesPrompt,
      targets => !Toy.Locked );

    /// <summary>
    /// IUserSelectableProperty that provides a button that causes the instrument to point at
    /// the selected point in the reference points list.
    /// </summary>
    [Property( Group.ReferencePoints, editable: false, composite: CompositeGroup.GroupMeasurementBaselineReferences )]
    public ButtonValue PointAtSelectedTouchStonePoint => _pointAtSelectedTouchStonePoint ?? ( _pointAtSelectedTouchStonePoint =
      new ButtonValue(
        () => PropertyStrings.Point_At,
        () => PropertyStrings.Point_At,
        tooltip: DisplayPropertyTooltip.None,
        HorizontalAlignment.Center ) {
          OnUserClicked = () =>
            TouchStoneBucketWrappedPhysicalToys.PropertyPanelInputCubbyManager.SelectedItems.FirstOrDefault()?.Toy is IPointReducible selectedToy
              ? new PointInstrumentCommand( Facade, Toy.GetInstrument(), selectedToy.GetReduciblePoint() )
              : null,
          EnabledCheck = () => TouchStoneBucketWrappedPhysicalToys.PropertyPanelInputCubbyManager.SelectedItems.FirstOrDefault()?.Toy is IPointReducible
            && InstrumentVm is InstrumentToyViewModel iVM
            && ( iVM.LiveInstrument?.CanDriveToPoint ?? false ),
        } );

    private ButtonValue _pointAtSelectedTouchStonePoint = null;

    /// <summary>
    /// Returns null when there is no toy; the instrument-connected handler compares event payloads
    /// against this value by reference.
    /// </summary>
    public IInstrumentToyViewModel InstrumentReference => Toy is null ? null : BuildingExtensionMethods.GetViewModel<IInstrumentToyViewModel>( Toy.GetInstrument(), Facade );

    /// <summary>
    /// Besides refreshing itself, requests a refresh of each cycle's view model; cycle toys with no
    /// view model are skipped, and nothing extra happens when the toy has no cycles.
    /// </summary>
    public override void ProcessorRefresh() {
      base.ProcessorRefresh();
      var cycles = Toy.GetMeasurementCycles();

      if ( cycles is null ) {
        return;
      }

      cycles.Select( t => Facade.ViewModelManager.ViewModelForToy( t ) )
        .Where( vm => vm != null )
        .ForEach( vm => Facade.RequestRefresh( vm ) );
    }
    #endregion

    #region UI Properties

    [Property( Group.None, editable: true, order: 20, intersectable: false, preferedTemplate: "AssociatedInstrumentTemplate" )]
    public InstrumentToyViewModel InstrumentVm => BuildingExtensionMethods.GetViewModel<InstrumentToyViewModel>( Toy.GetInstrument(), Facade );

    [Drillable( Group.None )]
    [Composite( CompositeGroup.ComparisonSummary, "ToleranceLabelLeft" )]
    public EditLinearToleranceButtonViewModel EditTolerance => _editTolerance ??= new EditLinearToleranceButtonViewModel( Facade, new ToyWithToleranceAdapter.ToyWithToleranceDeviation( Toy, GetTolerance() ) );


    [Refreshable]
    public virtual PointGroupMeasurementReferenceBindable TouchstonePoints =>
      _touchstonePoints ??= ( ( Toy.GetTouchstoneBucket() is null ) ? null :
        new PointGroupMeasurementReferenceBindable( Facade, Toy, () => Toy.GetCycleBucket().Children.Select( c => c.GetToy() as PointGroupMeasurementCycle ).ToList() ) );

    [Refreshable]
    public virtual MeasurementCyclesBindable MeasurementCycleViewModels =>
      _measurementCyclesBindable ??= new MeasurementCyclesBindable( Facade, Toy );
    #endregion

    #region IHaveTolerance

    /// <summary>
    /// Set either by deserialization or lazily by GetTolerance.
    /// </summary>
    private ISetToleranceDeviation _toleranceDeviation;
    /// <summary>
    /// Setting this non-null here allows subclasses to return a non-null value even if the toly object does not have one.
    /// </summary>
    public ISetToleranceDeviation GetTolerance() {
      // Each measurement gets its own instance built from the default settings, so editing one
      // measurement's tolerance does not change any other measurement.
      return _toleranceDeviation ?? ( _toleranceDeviation = new SetToleranceDeviation( typeof( TGroupMeas ) == typeof( DriftCheck ) ?
        OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances.DriftCheck :
        OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultTolerances.AutoMeasure ) );
    }

    /// <summary>
    /// The explicit interface member hands out the same instance as the public GetTolerance.
    /// </summary>
    ISetHighTolerance IToleranceProvider<ISetHighTolerance>.GetTolerance()
      => GetTolerance();

    #endregion

    /// <summary>
    /// Each subscription is created only when its token is null, so repeated calls (initialization,
    /// then OnRestored) do not subscribe twice. An InstrumentConnectedEvent triggers a refresh of
    /// this view model only when its instrument view model is this measurement's
    /// InstrumentReference.
    /// </summary>
    private void StartListening() {

      if ( this._instrumentConnectedEventToken is null ) {
        this._instrumentConnectedEventToken = Aggregator.GetEvent<InstrumentConnectedEvent>().Subscribe(
          i => {
            if ( i.InstrumentToyVm == InstrumentReference ) {
              Facade.RequestRefresh(this);
            }
          });

      }

      // Any change to the reference-list selection refreshes the point-at button so its
      // EnabledCheck is re-run.
      _listener ??= this
        .TouchStoneBucketWrappedPhysicalToys
        .PropertyPanelInputCubbyManager
        .SelectedItems
        .ObserveCollectionChanged()
        .Subscribe( e => this.PointAtSelectedTouchStonePoint.ProcessorRefresh() );
    }
    /// <summary>
    /// Disposes each token and resets it to null so a later StartListening can subscribe afresh.
    /// </summary>
    private void StopListening() {
      if ( this._instrumentConnectedEventToken is not null ) {
        this._instrumentConnectedEventToken.Dispose();
        this._instrumentConnectedEventToken = null;
      }
      if ( _listener is not null ) {
        _listener.Dispose();
        _listener = null;
      }
    }
  }
}
