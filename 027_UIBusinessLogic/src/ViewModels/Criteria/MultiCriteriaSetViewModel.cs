/*
 * Presents several criteria sets as one criteria list: either the details common to every set
 * (intersect mode) or all details of all sets (union mode). Updates from any set, and unit changes
 * while in intersect mode, only ask the owner for a refresh through the supplied callback.
 * ProcessorRefresh then rebuilds the shared list in place, refreshes each detail and raises
 * Updated. Reporting-frame and characteristics-id column commands are built per set and merged
 * into one. The Intersect and Union wrappers tell the list synchronizer how to convert and compare
 * items in each mode, and WrapsTolerancedCriteriaDouble does the same for toleranced criteria
 * values keyed by criteria id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Criteria;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UiCollectionManager;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Criteria
{
    using GARSALIA.Core;
    using GARSALIA.Data.Metrology;
    using Strings = UI.Localization.Strings;

    public class MultiCriteriaSetViewModel : RefreshableVmBase, ICriteriaSetViewModel, ISynchronizeCriteriaDetails
    {
        /// <summary>
        /// Child sets owned by this view model; they are disposed in OnDispose.
        /// </summary>
        private List<CriteriaSetViewModel> _sets;
        private IFacade _facade;
        private readonly Action<IRefreshable> _onRefreshNeeded;
        private SelectableValue<FilterCriteriaItems> _filterBy;
        /// <summary>
        /// The list shown to the UI, updated in place by the synchronizers. In union mode it holds
        /// the sets' own details, and in intersect mode the MultiCriteriaDetail of each intersected
        /// detail. Callers only ever get copies of it.
        /// </summary>
        private readonly List<ICriteriaDetail> _criteriaDetails;
        private IButtonValue _toggleCharacteristicsIdColumn;
        /// <summary>
        /// Records which mode the current list contents were built for, so a filter switch can
        /// clear or dispose them first.
        /// </summary>
        private bool _currentCollectionIsInIntersectMode;
        private readonly IDisposable _monitorForToyVmChanged;
        /// <summary>
        /// Project unit subscription, created on entering intersect mode and released on leaving it
        /// or on dispose.
        /// </summary>
        private IDisposable _monitorForUnitsChanged;

        public MultiCriteriaSetViewModel( List<CriteriaSetViewModel> sets, IFacade facade, Action<IRefreshable> onRefreshNeeded )
        {
            _facade = facade;
            _onRefreshNeeded = onRefreshNeeded;
            _sets = sets;
            _criteriaDetails = new List<ICriteriaDetail>();
            // Builds the initial list with the default CurrentFilter before any subscription
            // exists.
            UpdateCriteriaDetails();

            var allViewModelUpdatedObservables = sets.Select( s => s.ObserveUpdatedEvent() );
            var observableEvents = Observable.Merge( allViewModelUpdatedObservables );
            // An update from any set only requests a refresh; the list itself is rebuilt later in
            // ProcessorRefresh.
            _monitorForToyVmChanged = observableEvents.Subscribe( _ => _onRefreshNeeded( this ) );
        }

        public IList<ICriteriaDetail> GetCopyOfCriteriaDetails()
        {
            // Returns a snapshot, so callers can iterate while the internal list is
            // resynchronized.
            return _criteriaDetails.ToList();
        }

        public bool ShowItemColumn => CurrentFilter == FilterCriteriaItems.Union;

        public IButtonValue ToggleCharacteristicsIdColumn
        {
            get
            {
                if ( _toggleCharacteristicsIdColumn == null )
                {
                    // Created lazily once; both label delegates show the localized Edit text.
                    _toggleCharacteristicsIdColumn = new ButtonValue(
                        () => Strings.Edit,
                        () => Strings.Edit,
                        DisplayPropertyTooltip.None,
                        HorizontalAlignment.Left )
                    {
                        OnUserClicked = () =>
                        {
                            // Builds a fresh combined command from the current sets on every
                            // click.
                            CreateSetCharacteristicsIdColumnVisibilityCommand().Run();
                            return null;
                        }
                    };
                }
                return _toggleCharacteristicsIdColumn;
            }
        }

        public bool UsingCharacteristicsIdColumn => _sets.Define( s => s.UsingCharacteristicsIdColumn, false );

        public ICommandBase CreateSetCharacteristicsIdColumnVisibilityCommand()
        {
            // Each set must return a SetCharacteristicsIdColumnVisibilityCommand, otherwise Cast
            // throws InvalidCastException.
            return
                SetCharacteristicsIdColumnVisibilityCommand.CreateFromCommands(
                    _sets.Select( c => c.CreateSetCharacteristicsIdColumnVisibilityCommand() )
                        .Cast<SetCharacteristicsIdColumnVisibilityCommand>()
                        .ToList() );
        }

        public string GetReportingFrameName()
        {
            // Expects at least one set, since names[0] is read. Example: names A, A give A; names
            // A, B give the multiple watermark.
            var names = _sets.Select( critSetVm => critSetVm.GetReportingFrameName() ).ToList();
            var firstName = names[0];
            if ( !names.Skip( 1 ).All( name => name == firstName ) )
                return DisplayPropertyConstants.MultipleWatermark;
            return firstName;
        }

        public bool CanUseAsReportingFrame( FrameToy frameToy )
        {
            var frames = _sets.Select( c => c.GetReportingFrame() ).ToList();
            var firstFrame = frames[0];
            // Returns false only when every set already uses the same frame and that frame is
            // frameToy. Example: frames X, X with frameToy X give false; X, Y with frameToy X give
            // true because the sets disagree.
            return !(frames.Skip( 1 ).All( frame => frame == firstFrame ) && firstFrame == frameToy);
        }


        public ICommandBase CreateSetReportingFrameCommand( FrameToy frameToy )
        {
            // Every per-set command must be a SetCriteriaReportingFrameCommand for the Cast to
            // succeed.
            return
                SetCriteriaReportingFrameCommand.Create(
                    _sets.Select( critSetVm => critSetVm.CreateSetReportingFrameCommand( frameToy ) )
                        .Cast<SetCriteriaReportingFrameCommand>()
                        .ToList() );
        }

        public FilterCriteriaItems CurrentFilter { get; set; }

        [Refreshable]
        public SelectableValue<FilterCriteriaItems> FilterBy
        {
            get
            {
                // Created once. The options are every FilterCriteriaItems value, the label is
                // fixed unlocalized text, and each option is shown through its localization key.
                return _filterBy ?? ( _filterBy = new SelectableValue<FilterCriteriaItems>(
                    false,
                    () => Enum.GetValues( typeof ( FilterCriteriaItems ) )
                        .OfType<FilterCriteriaItems>()
                        .ToList(),
                    () => CurrentFilter,
                    () => "Filter By:",
                    DisplayPropertyTooltip.None,
                    null,
                    item => item.GetLocalizationKey()
                    )
                {
                    // User selections go through SetCurrentFilter, and the selector is enabled
                    // only while there are fewer than 100 sets.
                    CommandWhenChanged = ( newVal ) =>
                    {
                        SetCurrentFilter( newVal );
                        return null;
                    },
                    EnabledCheck = () => _sets.Count < 100
                } );
            }

        }

        public void SetCurrentFilter( FilterCriteriaItems newVal )
        {
            // With more than 100 sets the requested value is replaced. Example: 101 sets with
            // Union selected still give Intersect.
            if ( _sets.Count > 100 )
                newVal = FilterCriteriaItems.Intersect;
            CurrentFilter = newVal;
            // Only asks for a refresh; the detail list is rebuilt in ProcessorRefresh, not here.
            _onRefreshNeeded( this );
            RaisePropertyChanged( nameof(ShowItemColumn) );
            RaisePropertyChanged( nameof(CurrentFilter) );
        }

        private void UpdateCriteriaDetails()
        {
            // Does nothing once disposed, so a late refresh does not rebuild from disposed sets.
            if ( _disposed )
            {
                return;
            }

            switch ( CurrentFilter )
            {
                case FilterCriteriaItems.Intersect:
                    // Entering intersect mode from union mode clears out the sets' own details
                    // before intersected ones are added.
                    if(!_currentCollectionIsInIntersectMode)
                    {
                        SetupForIntersectMode();
                    }
                    var viewModels = IntersectCriteria( _facade, _sets, _onRefreshNeeded );
                    // OrderByDescending on a bool puts active details first. LINQ ordering is
                    // stable, so the intersection order is kept within each group.
                    viewModels = viewModels.OrderByDescending( c => c.MultiCriteriaDetail.Active ).ToList();
                    var differingCollectionTypesSynchronizer = new DifferingCollectionTypesSynchronizer<ICriteriaDetail, IntersectedCriteriaDetail>(
                        _criteriaDetails,
                        viewModels,
                        Intersect.Instance,
                        true
                        );
                    differingCollectionTypesSynchronizer.Run();
                    // Each intersected detail recorded by the synchronizer subscribes to updates
                    // only after synchronization has finished.
                    differingCollectionTypesSynchronizer.WrappedElements.Keys.ForEach( intersected => intersected.SubscribeToUpdates() );
                    // Reorders the list to follow viewModels, matching items by their
                    // MultiCriteriaDetail.
                    _criteriaDetails.Reorder(
                        viewModels,
                        Intersect.Instance,
                        Intersect.Instance.UnwrappedComparer );
                    break;
                case FilterCriteriaItems.Union:
                    // Leaving intersect mode disposes the intersected details and stops watching
                    // project units.
                    if (_currentCollectionIsInIntersectMode)
                    {
                        SetupForUnionMode();
                    }

                    // Takes every detail of every set, with active ones first. Items are matched
                    // by criteria id and parent feature during both sync and reorder.
                    var allCriteria = GetAllCriteria();
                    allCriteria = allCriteria.OrderByDescending( c => c.Active ).ToList();
                    _criteriaDetails.SynchronizeBasedOn( allCriteria, Union.Instance, false );
                    _criteriaDetails.Reorder( allCriteria, Union.Instance.UnwrappedComparer );
                    break;
                default:
                    // Thrown for any FilterCriteriaItems value other than the two handled modes.
                    throw new ArgumentOutOfRangeException();
            }

            // Through CallerMemberName, the event args carry the name UpdateCriteriaDetails.
            OnUpdated();
        }

        private void SetupForIntersectMode()
        {
            // Cleared without disposing, because in union mode the entries are the sets' own
            // detail objects.
            _criteriaDetails.Clear();
            _monitorForUnitsChanged =
                _facade.Settings.ProjectUnits.ObservePropertyChanged()
                    .Subscribe( _ => _onRefreshNeeded( this ) );
            _currentCollectionIsInIntersectMode = true;
        }

        private void SetupForUnionMode()
        {
            // Disposes the intersected entries; the union branch then resynchronizes the list.
            _criteriaDetails.ForEach( c => c.Dispose() );
            _monitorForUnitsChanged?.Dispose();
            _currentCollectionIsInIntersectMode = false;
        }

        private List<IntersectedCriteriaDetail> IntersectCriteria( IFacade facade, List<CriteriaSetViewModel> criteriaSetViewModels, Action<IRefreshable> onRefreshNeeded )
        {
            // Enumerable.Intersect keeps the distinct items of the running result in their order,
            // so the first set decides the order. Example: {a,b,c} and {b,c,d} give {b,c}, and a
            // third set {c} leaves {c}.
            var comparer = IntersectableEqualityComparer.Instance;
            var lists = criteriaSetViewModels.Select( s => s.GetCopyOfCriteriaDetails() ).ToList();
            var result = lists[0];
            foreach ( var innerList in lists.Skip( 1 ) )
            {
                result = result.Intersect( innerList, comparer ).ToList();
            }

            var intersectedCriteriaDetails = new List<IntersectedCriteriaDetail>();
            foreach ( var intersectableDetail in result )
            {
                // Gathers every matching detail across all sets into one
                // IntersectedCriteriaDetail. For b in the example above, that is b from the first
                // set and b from the second.
                var collectionsContainingDetail = lists.SelectMany( s => s )
                    .Where( critDetail => comparer.Equals( intersectableDetail, critDetail ) )
                    .ToList();
                var intersected = IntersectedCriteriaDetail.Create(
                    facade,
                    collectionsContainingDetail,
                    onRefreshNeeded );
                intersectedCriteriaDetails.Add( intersected );
            }
            return intersectedCriteriaDetails;
        }

        private List<ICriteriaDetail> GetAllCriteria()
        {
            return
                _sets.SelectMany( s => s.GetCopyOfCriteriaDetails() )
                    .ToList();
        }

        public override void ProcessorRefresh()
        {
            UpdateCriteriaDetails();
            // Runs after the rebuild, so details added by the rebuild are refreshed too.
            _criteriaDetails.ForEach( c => c.ProcessorRefresh() );
            base.ProcessorRefresh();
            RaisePropertyChanged( nameof(UsingCharacteristicsIdColumn) );
        }


        public IList<ICriteriaDetail> GetCurrentItems()
        {
            // Same snapshot as GetCopyOfCriteriaDetails.
            return GetCopyOfCriteriaDetails();
        }

        public event EventHandler Updated;

        private void OnUpdated( [CallerMemberName] string propertyName = null )
        {
            // PropertyChangedEventArgs is passed as the plain EventArgs of Updated.
            Updated?.Invoke( this, new System.ComponentModel.PropertyChangedEventArgs( propertyName ) );
        }

        /// <summary>
        /// Maps between intersected details and the ICriteriaDetail items stored in the list. Wrap
        /// stores the MultiCriteriaDetail, and Unwrap builds a temporary IntersectedCriteriaDetail
        /// around a stored item so that it can be compared.
        /// </summary>
        private class Intersect : IWrapObject<IntersectedCriteriaDetail, ICriteriaDetail>
        {
            public static readonly Intersect Instance = new Intersect();

            private sealed class MultiCriteriaDetailEqualityComparer : IEqualityComparer<IntersectedCriteriaDetail>
            {
                public bool Equals( IntersectedCriteriaDetail x, IntersectedCriteriaDetail y )
                {
                    if ( ReferenceEquals( x, y ) )
                        return true;
                    if ( x == null )
                        return false;
                    if ( y == null )
                        return false;
                    if ( x.GetType() != y.GetType() )
                        return false;
                    // Equal when both have the same runtime type and matching MultiCriteriaDetail
                    // under IntersectableEqualityComparer.
                    return IntersectableEqualityComparer.Instance.Equals( x.MultiCriteriaDetail, y.MultiCriteriaDetail );
                }

                public int GetHashCode( IntersectedCriteriaDetail obj )
                {
                    return IntersectableEqualityComparer.Instance.GetHashCode( obj.MultiCriteriaDetail );
                }
            }

            public IntersectedCriteriaDetail Unwrap( ICriteriaDetail wrapped )
            {
                return new IntersectedCriteriaDetail( wrapped, null );
            }

            public ICriteriaDetail Wrap( IntersectedCriteriaDetail unwrapped )
            {
                return unwrapped.MultiCriteriaDetail;
            }

            public IEqualityComparer<IntersectedCriteriaDetail> UnwrappedComparer { get; } =
                new MultiCriteriaDetailEqualityComparer();
        }

        /// <summary>
        /// Identity wrapper for union mode; items are compared by criteria id and parent feature.
        /// </summary>
        private class Union : IWrapObject<ICriteriaDetail, ICriteriaDetail>
        {
            public static readonly Union Instance = new Union();

            public ICriteriaDetail Unwrap( ICriteriaDetail wrapped )
            {
                return wrapped;
            }

            public ICriteriaDetail Wrap( ICriteriaDetail unwrapped )
            {
                return unwrapped;
            }

            public IEqualityComparer<ICriteriaDetail> UnwrappedComparer => CriteriaIdAndParentFeatureEqualityComparer.Instance;
        }

        protected override void OnDispose()
        {
            // The merged subscription is released first, so updates raised while the sets are
            // disposed no longer reach _onRefreshNeeded.
            _monitorForToyVmChanged?.Dispose();
            _sets.ForEach( s => s.Dispose() );
            _criteriaDetails.ForEach( c => c.Dispose() );
            _monitorForUnitsChanged?.Dispose();
            base.OnDispose();
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            foreach ( var c in _criteriaDetails )
            {
                c.OnCultureChanged();
            }
        }
    }

    /// <summary>
    /// Converts between toleranced criteria values and detail view models during list
    /// synchronization; Wrap builds a new detail through the supplied factory.
    /// </summary>
    public class WrapsTolerancedCriteriaDouble : IWrapObject<ITolerancedCriteriaDouble, ICriteriaDetail>
    {
        private readonly Func<ITolerancedCriteriaDouble, ICriteriaDetail> _createDetailVm;

        public WrapsTolerancedCriteriaDouble( Func<ITolerancedCriteriaDouble, ICriteriaDetail> createDetailVm )
        {
            _createDetailVm = createDetailVm;
        }

        public ITolerancedCriteriaDouble Unwrap( ICriteriaDetail wrapped )
        {
            // Works only for details whose CriteriaDisplayFactory is an
            // ICriteriaDisplaySingleFactory; any other factory throws InvalidCastException.
            return ((ICriteriaDisplaySingleFactory)wrapped.CriteriaDisplayFactory).TolerancedCriteriaProvider.Value;
        }

        public ICriteriaDetail Wrap( ITolerancedCriteriaDouble unwrapped )
        {
            return _createDetailVm( unwrapped );
        }

        private class IdEqualityComparer : IEqualityComparer<ITolerancedCriteriaDouble>
        {
            public static readonly IdEqualityComparer Instance = new IdEqualityComparer();

            public bool Equals( ITolerancedCriteriaDouble x, ITolerancedCriteriaDouble y )
            {
                if ( ReferenceEquals( x, y ) )
                    return true;
                if ( ReferenceEquals( x, null ) )
                    return false;
                if ( ReferenceEquals( y, null ) )
                    return false;
                if ( x.GetType() != y.GetType() )
                    return false;
                // Values match when they have the same runtime type and equal Criteria.Id.
                return x.Criteria.Id.Equals( y.Criteria.Id );
            }

            public int GetHashCode( ITolerancedCriteriaDouble obj )
            {
                // A null Id hashes to 0.
                if ( ReferenceEquals( obj.Criteria.Id, null ) )
                    return 0;
                return obj.Criteria.Id.GetHashCode();
            }
        }

        public IEqualityComparer<ITolerancedCriteriaDouble> UnwrappedComparer => IdEqualityComparer.Instance;
        /// <summary>
        /// Details are compared by criteria id and parent feature, whereas values are compared by
        /// id only.
        /// </summary>
        public IEqualityComparer<ICriteriaDetail> WrappedComparer => CriteriaIdAndParentFeatureEqualityComparer.Instance;
    }
}
