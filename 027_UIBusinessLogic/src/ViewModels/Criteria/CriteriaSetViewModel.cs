/*
 * Keeps a list of criteria detail rows in step with the toleranced criteria set provider of a
 * criteria host. The provider may appear later, so the constructor watches the host's
 * CriteriaSetProvider property and performs setup once a provider exists. Setup subscribes to
 * provider changes and characteristic-ID changes and builds the first list. Each ProcessorRefresh
 * re-synchronises the list under locks, which covers filtering, de-duplication and ordering, then
 * refreshes every row, and Updated fires after every sync. Commands and reporting-frame helpers
 * act on the provider's toy, and Dispose removes every subscription and disposes the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Criteria;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Criteria
{
    public class CriteriaSetViewModel : RefreshableVmBase, ICriteriaSetViewModel
    {
        private readonly Action<IRefreshable> _onRefreshNeeded;
        /// <summary>
        /// Becomes true after the first successful setup, and from then on later setup calls return
        /// immediately, so a replaced provider is not picked up.
        /// </summary>
        private bool _tolerancedCriteriaProviderHasBeenSetup;
        private bool _filterInactive;
        private IButtonValue _toggleCharacteristicsIdColumn;

        private IDisposable _criteriaSetChanged;
        private IDisposable _characteristicIdsChanged;
        /// <summary>
        /// Disposed as soon as setup succeeds, so the host is only watched until a provider first
        /// appears.
        /// </summary>
        private readonly IDisposable _observeCriteriaSetProviderSetup;
        private readonly List<ICriteriaDetail> _criteriaDetails;

        private IFacade Facade { get; }

        private Func<ICriteriaDetail, int> SortOrder { get; }

        /// <summary>
        /// Every row must have a single-criteria factory here, because Cast throws
        /// InvalidCastException for any other factory kind.
        /// </summary>
        public IList<ICriteriaDisplaySingleFactory> CriteriaDisplayFactories => _criteriaDetails
            .Select(c => c.CriteriaDisplayFactory).Cast<ICriteriaDisplaySingleFactory>().ToList();

        private ITolerancedCriteriaSetProvider TolerancedCriteriaSetProvider { get; set; }

        /// <summary>
        /// Serialises whole processor refreshes, which take _lock inside UpdateCriteriaIfNeeded;
        /// the lock order is always itemLocker before _lock.
        /// </summary>
        private readonly object itemLocker = new object();


        /// <summary>
        /// Guards setup, which also takes _lock when it syncs, so the order there is this lock
        /// before _lock.
        /// </summary>
        private readonly object _tolerancedCriteriaProviderHasBeenSetupLock = new object();
        private readonly object _lock = new object();

        private CriteriaSetViewModel(ICriteria critHost, IFacade facade, Action<IRefreshable> onRefreshNeeded,
            bool filtersInactive, Predicate<GARSALIA.Data.Metrology.Criteria>? filter, Func<ICriteriaDetail, int>? sortOrder)
        {
            FilterInactive = filtersInactive;
            Filter = filter;
            SortOrder = sortOrder;
            _onRefreshNeeded = onRefreshNeeded;
            Facade = facade;

            _criteriaDetails = new List<ICriteriaDetail>();

            // The subscription is made before the direct setup call, so a provider assigned in
            // between is still caught, and the flag keeps setup from running twice.
            _observeCriteriaSetProviderSetup = critHost
                .ObservePropertyChanged()
                .Where(evt => evt.EventArgs.PropertyName == nameof(ICriteria.CriteriaSetProvider))
                .Subscribe(_ => { SetupTolerancedCriteriaSetProvider(critHost); });

            SetupTolerancedCriteriaSetProvider(critHost);

            // This runs after the setup call above, so for a pattern host it overrides whatever
            // the first sync chose until the next sync sets it again.
            if (critHost is PatternToyViewModel)
            {
                ShowItemColumn = true;
            }

            // Removed again in OnDispose, otherwise the settings object would keep this view model
            // alive.
            Facade.Settings.ProjectUnits.PropertyChanged += ProjectUnitsChanged;
        }

        public CriteriaSetViewModel(ICriteria critHost, IFacade facade, Action<IRefreshable> onRefreshNeeded)
            : this(critHost, facade, onRefreshNeeded, false, null, null)
        {
        }

        /// <summary>
        /// Shows only the provider's active criteria set.
        /// </summary>
        public static CriteriaSetViewModel ThatFiltersInactive(ICriteria critHost, IFacade facade,
            Action<IRefreshable> onRefreshNeeded) =>
            new(critHost, facade, onRefreshNeeded, true, null, null);

        /// <summary>
        /// The filter is applied to each criteria's tag, and the rows are ordered ascending by
        /// sortOrder when one is given.
        /// </summary>
        public static CriteriaSetViewModel ThatFiltersCriteria(ICriteria critHost, IFacade facade,
            Action<IRefreshable> onRefreshNeeded, Predicate<GARSALIA.Data.Metrology.Criteria> filter, Func<ICriteriaDetail, int>? sortOrder) =>
            new(critHost, facade, onRefreshNeeded, false, filter, sortOrder);

        private void SetupTolerancedCriteriaSetProvider(ICriteria toyVm)
        {
            lock (_tolerancedCriteriaProviderHasBeenSetupLock)
            {
                // Returns early with no provider yet, or once setup has already been done.
                if (toyVm.CriteriaSetProvider is null || _tolerancedCriteriaProviderHasBeenSetup)
                {
                    return;
                }


                TolerancedCriteriaSetProvider = toyVm.CriteriaSetProvider;

                // Drops any earlier provider subscription before subscribing to the new one.
                _criteriaSetChanged?.Dispose();
                _criteriaSetChanged = TolerancedCriteriaSetProvider
                    .ObservePropertyChanged()
                    .Subscribe(_ => { _onRefreshNeeded(this); });

                // Sampled at 20 ms so a burst of ID changes re-announces the column once, through
                // both PropertyChanged and Updated.
                _characteristicIdsChanged = TolerancedCriteriaSetProvider
                    .GetCharacteristicsIdSettings()
                    .CreateCharacteristicsIdChangedObserver()
                    .Sample(TimeSpan.FromMilliseconds(20))
                    .Subscribe(_ =>
                    {
                        RaisePropertyChanged(nameof(UsingCharacteristicsIdColumn));
                        OnUpdated(nameof(UsingCharacteristicsIdColumn));
                    });

                // Once a provider is set, watching the host is no longer needed, and this may run
                // from inside that subscription's own callback.
                _observeCriteriaSetProviderSetup.Dispose();
                UpdateCriteriaIfNeeded();
                // Set only after the first sync, so a setup that throws can be retried by the next
                // host change.
                _tolerancedCriteriaProviderHasBeenSetup = true;
            }
        }

        /// <summary>
        /// Calls the refresh callback once per row, each time passing this set: three rows give
        /// three calls, and an empty set gives none.
        /// </summary>
        private void ProjectUnitsChanged(object sender, EventArgs e)
        {
            _criteriaDetails.ForEach(_ =>
            {
                _onRefreshNeeded(this);
            } );
        }

        /// <summary>
        /// Returns a snapshot, so later syncs do not change the list the caller holds.
        /// </summary>
        public IList<ICriteriaDetail> GetCurrentItems()
        {
            return GetCopyOfCriteriaDetails();
        }

        public event EventHandler? Updated;

        /// <summary>
        /// Because of CallerMemberName, a call from UpdateCriteriaIfNeeded reports
        /// "UpdateCriteriaIfNeeded" as the property name.
        /// </summary>
        private void OnUpdated([CallerMemberName] string? propertyName = null)
        {
            Updated?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        public IList<ICriteriaDetail> GetCopyOfCriteriaDetails()
        {
            return _criteriaDetails.ToList();
        }

        public bool ShowItemColumn { get; private set; }

        private void SetShowItemColumn(bool showItemColumn)
        {
            ShowItemColumn = showItemColumn;
            RaisePropertyChanged(nameof(ShowItemColumn));
        }

        /// <summary>
        /// Changing this raises no notification, and the rows only follow the new value on the next
        /// sync.
        /// </summary>
        private bool FilterInactive
        {
            get => _filterInactive;
            set
            {
                if (value == _filterInactive)
                {
                    return;
                }

                _filterInactive = value;
            }
        }

        private Predicate<GARSALIA.Data.Metrology.Criteria>? Filter { get; }

        /// <summary>
        /// Matches by reference to the provider, not by the host object itself.
        /// </summary>
        public bool RepresentsToyVm(ICriteria toyVm)
        {
            return ReferenceEquals(toyVm.CriteriaSetProvider, TolerancedCriteriaSetProvider);
        }

        /// <summary>
        /// Brings _criteriaDetails in line with the provider's criteria, in place, under _lock.
        /// </summary>
        private void UpdateCriteriaIfNeeded()
        {
            lock (_lock)
            {
                // After disposal the row list is left untouched.
                if (_disposed)
                {
                    return;
                }

                // Filtering inactive criteria swaps to the provider's active set, and no per-item
                // check is made here.
                var tolerancedCriteria = FilterInactive
                    ? TolerancedCriteriaSetProvider.ActiveTolerancedCriteriaSet
                    : TolerancedCriteriaSetProvider.TolerancedCriteriaSet;

                if (Filter is not null)
                {
                    tolerancedCriteria = tolerancedCriteria.Where(t => Filter(t.Id.Tag)).ToList();
                }

                // The wrapper builds a detail row from a toleranced criteria and supplies the
                // comparers used for matching, both raw criteria and wrapped rows.
                var wrap = new WrapsTolerancedCriteriaDouble(
                    tolerancedCriteria => CriteriaDetailViewModelBuilder.Create(Facade,
                        tolerancedCriteria.Criteria, TolerancedCriteriaSetProvider));

                // Collects rows whose view-model type no longer fits their GDT criteria: a plain
                // GDT row whose criteria became a pattern, or a pattern row whose criteria no
                // longer is one. Removing them lets the sync rebuild them with the right type.
                var pattern = _criteriaDetails
                    .Where(detail => detail is not GDTPatternCriteriaDetailViewModel and GDTCriteriaDetailViewModel
                    {
                        CriteriaDisplayFactory: IGdtCriteriaDisplaySingleFactory { CriteriaGDT: PatternCriteriaGDT }
                    })
                    .ToList();
                pattern.AddRange(_criteriaDetails.Where(detail =>
                    detail is GDTPatternCriteriaDetailViewModel
                    {
                        CriteriaDisplayFactory: IGdtCriteriaDisplaySingleFactory { CriteriaGDT: not PatternCriteriaGDT }
                    }));
                _criteriaDetails.RemoveAll(pattern.Contains);

                // Keeps the first of any criteria that compare equal under the unwrapped comparer:
                // for example, source [A, B, A'] with A' equal to A gives [A, B].
                var tolerancedCriteriaNoDuplicates = new List<ITolerancedCriteriaDouble>();
                foreach (var criteria in tolerancedCriteria)
                {
                    if (!tolerancedCriteriaNoDuplicates.Contains(criteria, wrap.UnwrappedComparer))
                    {
                        tolerancedCriteriaNoDuplicates.Add(criteria);
                    }
                }

                // Adds, removes and keeps rows so the list matches the de-duplicated criteria,
                // using the wrapper to create and match rows.
                _criteriaDetails.SynchronizeBasedOn(tolerancedCriteriaNoDuplicates, wrap, true);

                // With no sort order, rows follow the source order with active rows first. The
                // sort is stable, so source order holds within the active rows and within the
                // inactive ones.
                if (SortOrder is null)
                {
                    var reorderBasedOn = _criteriaDetails.ReorderBasedOn(tolerancedCriteriaNoDuplicates, wrap)
                        .OrderByDescending(c => c.Active).ToList();
                    _criteriaDetails.Reorder(reorderBasedOn, wrap.WrappedComparer);
                }
                else
                {
                    // With a sort order, rows are sorted ascending by its key, and rows with equal
                    // keys keep source order.
                    var reorderBasedOn = _criteriaDetails.ReorderBasedOn(tolerancedCriteriaNoDuplicates, wrap)
                        .OrderBy(c => SortOrder(c)).ToList();
                    _criteriaDetails.Reorder(reorderBasedOn, wrap.WrappedComparer);
                }

                // The item column is shown exactly when at least one pattern row exists after the
                // sync.
                if (_criteriaDetails.Any(detail => detail is GDTPatternCriteriaDetailViewModel))
                {
                    SetShowItemColumn(true);
                }
                else
                {
                    SetShowItemColumn(false);
                }

                // Fires after every sync, even when the list did not change.
                OnUpdated();
            }
        }

        /// <summary>
        /// Created lazily on first read and then reused, and the click handler's null result is
        /// returned to the button.
        /// </summary>
        public IButtonValue ToggleCharacteristicsIdColumn => _toggleCharacteristicsIdColumn ??=
            new ButtonValue(() => UI.Localization.Strings.Edit, () => UI.Localization.Strings.Edit,
                DisplayPropertyTooltip.None,
                DisplayProperties.HorizontalAlignment.Left)
            {
                OnUserClicked = () =>
                {
                    CreateSetCharacteristicsIdColumnVisibilityCommand().Run();
                    return null;
                }
            };

        /// <summary>
        /// Reads the current column state and builds a command that sets the opposite, so running
        /// it toggles the column.
        /// </summary>
        public ICommandBase CreateSetCharacteristicsIdColumnVisibilityCommand()
        {
            var value = !UsingCharacteristicsIdColumn;

            return new SetCharacteristicsIdColumnVisibilityCommand(Facade,
                new List<CharacteristicsIdSettings> { TolerancedCriteriaSetProvider.Toy.CharacteristicsIdSettings },
                value);
        }

        /// <summary>
        /// Valid only after setup has assigned the provider, and the same holds for the other
        /// provider-based helpers below.
        /// </summary>
        public FrameToy GetReportingFrame() => TolerancedCriteriaSetProvider.Toy.ReportingFrame;
        public string? GetReportingFrameName() => GetReportingFrame()?.Name;

        /// <summary>
        /// Any frame other than the one already used for reporting may be chosen.
        /// </summary>
        public bool CanUseAsReportingFrame(FrameToy frameToy) => !ReferenceEquals(frameToy, GetReportingFrame());

        public ICommandBase CreateSetReportingFrameCommand(FrameToy frameToy) =>
            new SetCriteriaReportingFrameCommand(Facade, [TolerancedCriteriaSetProvider],
                frameToy);

        public bool UsingCharacteristicsIdColumn => TolerancedCriteriaSetProvider.Toy.CharacteristicsIdSettings
                                                        .UsingCharacteristicIds;

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // Syncing and refreshing rows under one lock keeps a second refresh from interleaving
            // with this one.
            lock (itemLocker)
            {
                UpdateCriteriaIfNeeded();
                // Refreshes after syncing so that the refresh reaches the current details.
                GetCopyOfCriteriaDetails().ForEach(c => c.ProcessorRefresh());
            }

            // Raised outside the lock, after the rows have been refreshed.
            RaisePropertyChanged(nameof(UsingCharacteristicsIdColumn));
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();

            // Forwards the culture change so each row re-announces its formatted texts.
            foreach (var detail in _criteriaDetails)
            {
                detail.OnCultureChanged();
            }
        }

        protected override void OnDispose()
        {
            _observeCriteriaSetProviderSetup.Dispose();
            _criteriaSetChanged?.Dispose();
            _characteristicIdsChanged?.Dispose();
            Facade.Settings.ProjectUnits.PropertyChanged -= ProjectUnitsChanged;
            // Null entries are skipped, and rows are disposed after the subscriptions that could
            // trigger refreshes are gone.
            _criteriaDetails.ForEach(c => c?.Dispose());
            base.OnDispose();
        }
    }
}
