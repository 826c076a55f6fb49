/*
 * A view model for one criteria row. Its display values come from a criteria display factory, and
 * its tolerance text comes from a tolerance display factory. The constructor subscribes to
 * tolerance changes, to characteristic-ID changes (sampled every 20 ms) and, when the factory
 * supports it, to criteria changes. Each of these hands this row to the onRefresh callback, so the
 * owner decides when the row refreshes. After the base refresh or culture change, the computed
 * string properties raise PropertyChanged so bindings re-read them. Disposing ends all three
 * subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Tolerance;

namespace UI.BusinessLogic.ViewModels.Criteria
{
    [System.Diagnostics.DebuggerDisplay("{Name.BindableText}")]
    public class CriteriaDetailViewModel : RefreshableVmBase, ICriteriaDetail
    {
        /// <summary>
        /// Stays null when the factory does not implement ICanListenToChangesOnCriteria, which is
        /// why OnDispose uses a null-conditional call on it.
        /// </summary>
        [CanBeNull] private readonly IDisposable _listenForCriteriaChanges;
        private readonly IDisposable _listenForToleranceChanges;
        private readonly IDisposable _listenForCharacteristicsIdChange;

        public CriteriaDetailViewModel(Action<IRefreshable> onRefresh, ICriteriaDisplayFactory criteriaDisplayFactory,
            IToleranceDisplayFactory toleranceDisplayFactory)
        {
            CriteriaDisplayFactory = criteriaDisplayFactory;
            ToleranceDisplayFactory = toleranceDisplayFactory;

            // Each display value is created once here and kept for the row's lifetime, and the
            // string properties below read their BindableText.
            SourceName = CriteriaDisplayFactory.CreateSourceNameDisplayProperty();
            Name = CriteriaDisplayFactory.CreateNameDisplayProperty();
            CharacteristicId = CriteriaDisplayFactory.CreateCharacteristicIdDisplayProperty();
            Nominal = CriteriaDisplayFactory.CreateNominalDisplayProperty();
            NominalOverridden = CriteriaDisplayFactory.CreateNominalOverriddenDisplayProperty();
            AmtOut = CriteriaDisplayFactory.CreateAmountOutDisplayProperty();
            Delta = CriteriaDisplayFactory.CreateDeltaDisplayProperty();
            Actual = CriteriaDisplayFactory.CreateActualDisplayProperty();
            ActiveDisplay = CriteriaDisplayFactory.CreateIsActiveDisplayProperty();

            // Passes this row rather than a new object, so the owner's refresh callback can tell
            // which row asked to be refreshed.
            _listenForToleranceChanges =
                ToleranceDisplayFactory.CreateListenerForToleranceChanges(() =>
                {
                    onRefresh(this);
                });

            // Sample forwards only the latest change in each 20 ms window and stays silent in
            // windows with no change, so a burst of ID changes costs at most one refresh per
            // window.
            _listenForCharacteristicsIdChange =
                CriteriaDisplayFactory.CreateCharacteristicsIdChangedObserver()
                    .Sample(TimeSpan.FromMilliseconds(20))
                    .Subscribe(_ =>
                    {
                        onRefresh(this);
                    });

            // Listening to criteria changes is optional and depends on the runtime type of the
            // factory.
            if (CriteriaDisplayFactory is ICanListenToChangesOnCriteria canListenToChangesOnCriteria)
            {
                _listenForCriteriaChanges =
                    canListenToChangesOnCriteria.CreateListenerForCriteriaChanges(() =>
                    {
                        onRefresh(this);
                    });
            }
        }

        public ICriteriaDisplayFactory CriteriaDisplayFactory { get; }
        public IToleranceDisplayFactory ToleranceDisplayFactory { get; }

        /// <summary>
        /// Computed on every read and not stored, so the UI only sees a new value when
        /// PropertyChanged is raised for it in ProcessorRefresh or OnCultureChanged.
        /// </summary>
        public virtual string ToleranceString => ToleranceDisplayFactory.GetToleranceStringInDisplayUnits();

        public bool IsDeviationVisible => CriteriaDisplayFactory.IsDeviationVisible();

        public bool Active => CriteriaDisplayFactory.IsActive();

        public CriteriaDeviationState CriteriaDeviationState => CriteriaDisplayFactory.GetCriteriaDeviationState();
        [Refreshable] public IBoolValue ActiveDisplay { get; }
        [Refreshable] public ITextValue SourceName { get; }
        [Refreshable] public ITextValue Name { get; }
        [Refreshable] public ITextValue CharacteristicId { get; }

        [Refreshable] public IDoubleDisplayValue Nominal { get; }

        public virtual string NominalString => Nominal.BindableText;
        [Refreshable] public IBoolValue NominalOverridden { get; }
        [Refreshable] public virtual IDoubleDisplayValue Actual { get; }

        public virtual string ActualString => Actual.BindableText;
        [Refreshable] public virtual IDoubleDisplayValue Delta { get; }

        public virtual string DeltaString => Delta.BindableText;
        [Refreshable] public IDoubleDisplayValue AmtOut { get; }

        public virtual string AmountOutString => AmtOut.BindableText;

        /// <summary>
        /// A single shared instance used to match rows by identity across rebuilds.
        /// </summary>
        public static IEqualityComparer<ICriteriaDetail> CriteriaDetailViewModelComparer { get; } =
            new CriteriaDetailViewModelEqualityComparer();

        private sealed class CriteriaDetailViewModelEqualityComparer : IEqualityComparer<ICriteriaDetail>
        {
            /// <summary>
            /// Two single-factory rows compare by criteria ID and parent feature, and two
            /// multi-factory rows compare as intersectables. Mixed kinds, or any other factory
            /// type, give false even when x and y are the same object.
            /// </summary>
            public bool Equals(ICriteriaDetail? x, ICriteriaDetail? y) => x.CriteriaDisplayFactory switch
            {
                ICriteriaDisplaySingleFactory => y.CriteriaDisplayFactory is ICriteriaDisplaySingleFactory &&
                                                 CriteriaIdAndParentFeatureEqualityComparer.Instance.Equals(x, y),
                ICriteriaDisplayMultiFactory => y.CriteriaDisplayFactory is ICriteriaDisplayMultiFactory &&
                                                IntersectableEqualityComparer.Instance.Equals(x, y),
                _ => false
            };

            /// <summary>
            /// Everything that is not a single factory hashes as an intersectable, which still
            /// agrees with Equals, since other factory types never compare equal.
            /// </summary>
            public int GetHashCode(ICriteriaDetail obj) => obj.CriteriaDisplayFactory switch
            {
                ICriteriaDisplaySingleFactory =>
                    CriteriaIdAndParentFeatureEqualityComparer.Instance.GetHashCode(obj),
                _ => IntersectableEqualityComparer.Instance.GetHashCode(obj),
            };
        }

        /// <summary>
        /// Runs the base refresh first so the display values are current before the string and
        /// state properties that read them are announced.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            RaisePropertyChanged(nameof(AmountOutString));
            RaisePropertyChanged(nameof(ToleranceString));
            RaisePropertyChanged(nameof(DeltaString));
            RaisePropertyChanged(nameof(ActualString));
            RaisePropertyChanged(nameof(NominalString));
            RaisePropertyChanged(nameof(CriteriaDeviationState));
            RaisePropertyChanged(nameof(IsDeviationVisible));
        }

        /// <summary>
        /// Only the culture-formatted texts are re-announced, while AmountOutString and the
        /// deviation properties are left for the next processor refresh.
        /// </summary>
        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged(nameof(ToleranceString));
            RaisePropertyChanged(nameof(DeltaString));
            RaisePropertyChanged(nameof(ActualString));
            RaisePropertyChanged(nameof(NominalString));
        }

        /// <summary>
        /// Unsubscribes before the base disposal so no callback can reach a disposed row.
        /// </summary>
        protected override void OnDispose()
        {
            _listenForToleranceChanges.Dispose();
            _listenForCharacteristicsIdChange.Dispose();
            _listenForCriteriaChanges?.Dispose();
            base.OnDispose();
        }

        public GARSALIA.Data.Metrology.Criteria Tag => CriteriaDisplayFactory.Tag;
    }
}
