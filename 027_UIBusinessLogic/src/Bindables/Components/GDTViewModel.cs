/*
 * Backs the GD&T editing dialog for one or more selected checks. It holds the check list and the
 * bucket holders that own them, taken from the constructor dictionary. It lazily creates each
 * section wrapper and passes it a lambda over CheckToys, so sections see the current list even
 * after the property is replaced. Building events either request a refresh or close the dialog
 * through ForceClose. Settings and culture changes drop the cached feature control frame, which
 * the next FCF read rebuilds. Event subscriptions made at construction are removed in OnDispose,
 * so disposal is needed to detach the instance from the facade.
 */
using System.ComponentModel;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using GARSALIA.GDT;
using UI.BusinessLogic.Bindables.Components.GDT;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Components
{
    public class GDTViewModel :
        RefreshableVmBase, IGDTViewModel
    {
        #region Constructor

        private readonly IFacade _facade;
        /// <summary>
        /// Each bucket holder is matched against the parent of a detached GDT node to decide
        /// whether the dialog must close.
        /// </summary>
        private readonly List<IGDTBucket> GdtBucketHolders;

        private GarsaliaThreadSafeList<GDTCheckToy> _checkToys = new();
        private CheckCompositeGDTWrapper _checkCompositeGDTWrapper;
        private GDTCrossSectionCriteriaToleranceWrapper _crossSectionCriteriaToleranceWrapper;
        private GDTOpposedPointsCriteriaToleranceWrapper _opposedPointsCriteriaToleranceWrapper;
        private DatumAndMaterialModifierGDTWrapper _datumPrimary;
        private DatumAndMaterialModifierGDTWrapper _datumSecondary;
        private DatumAndMaterialModifierGDTWrapper _datumTertiary;
        private DimensionGDTWrapper _dimensionControlWrapper;
        private UnequallyDisposedWrapper _unequallyDisposedWrapper;
        private UnequallyDisposedCompositeWrapper _unequallyDisposedCompositeWrapper;
        private DirectionFeaturesGDTWrapper _directionFeaturesWrapper;
        private PerUnitAreaFeaturesGDTWrapper _perUnitAreaFeaturesGDTWrapper;
        private FeatureControlFrame _fcf;
        private FeatureOptionsGDTWrapper _featureControl;
        private TolAndMaterialModifierGDTWrapper _toleranceAndMaterialModifierGdtWrapper;

        public GDTViewModel(IFacade facade, Dictionary<GDTCheckToy, IGDTBucket> checkToysToBucketHolders, Action forceClose = null)
        {
            _facade = facade;
            // Uses the getter on the field-initialized list, so construction does not request a
            // refresh.
            CheckToys.AddRange(checkToysToBucketHolders.Keys);
            GdtBucketHolders = checkToysToBucketHolders.Values.ToList();
            ForceClose = forceClose;

            SubscribeToEvents();
        }

        void SubscribeToEvents()
        {
            _facade.Building.OnToyCleaned += OnToyCleaned;
            _facade.Building.OnToyDetachedFromCubby += OnToyDetachedFromCubby;
            _facade.Settings.GDTProfile.PropertyChanged += OnGDTProfilePropertyChanged;
        }

        void UnsubscribeFromEvents()
        {
            _facade.Building.OnToyCleaned -= OnToyCleaned;
            _facade.Building.OnToyDetachedFromCubby -= OnToyDetachedFromCubby;
            _facade.Settings.GDTProfile.PropertyChanged -= OnGDTProfilePropertyChanged;
        }

        protected override void OnDispose()
        {
            UnsubscribeFromEvents();
            base.OnDispose();
        }

        #endregion

        #region Public API

        public void SetForceClose(Action forceCloseAction)
        {
            ForceClose = forceCloseAction;
        }

        public Action ForceClose { get; set; }

        public GarsaliaThreadSafeList<GDTCheckToy> CheckToys
        {
            get => _checkToys;
            set
            {
                _checkToys = value;
                // Replacing the whole list requests a refresh; changing it in place through Add or
                // Remove does not, which is why callers below request one explicitly.
                _facade.RequestRefresh(this);
            }
        }

        public GDTCheckToy CheckToy => CheckToys.FirstOrDefault();

        /// <summary>
        /// Cached until a refresh, culture change or GD&amp;T profile change clears it and the next
        /// read rebuilds it.
        /// </summary>
        public FeatureControlFrame FCF => _fcf ??= FeatureControlFrame.CreateFeatureControlFrame(this);

        #region Sub-viewmodels

        [Refreshable]
        public FeatureOptionsGDTWrapper FeatureControl =>
            _featureControl ??= new(() => CheckToys)
            {
                SelectionChangedAction = item =>
                {
                    // A null selection is rejected outright rather than ignored.
                    if (item == null)
                    {
                        throw new InvalidOperationException();
                    }

                    _toleranceAndMaterialModifierGdtWrapper.DisableProjectionZone();
                    // Choosing the check already in first place needs no swap.
                    if (item.CheckToy == CheckToys.First())
                        return;

                    // The swap command receives a copy of the chosen check, not the check itself.
                    var copy = item.CheckToy.MakeCopy();
                    new SwapOutCheckToyCommand(_facade, CheckToys, copy)
                    {
                        NewCheckToySet = context =>
                        {
                            // The callback replaces the old check with the new one in the shared
                            // list and then requests a refresh, since in-place changes to the list
                            // do not trigger one.
                            CheckToys.Remove(context.Item1);
                            CheckToys.Add(context.Item2);
                            _facade.RequestRefresh(this);
                        }
                    }.Run();
                }
            };

        [Refreshable]
        public DimensionGDTWrapper DimensionControlWrapper =>
            _dimensionControlWrapper ??= new(_facade, () => CheckToys);

        [Refreshable]
        public TolAndMaterialModifierGDTWrapper ToleranceAndMaterialModifierGdtWrapper =>
            _toleranceAndMaterialModifierGdtWrapper ??= new(_facade, () => CheckToys);

        [Refreshable]
        public CheckCompositeGDTWrapper CheckCompositeGDTWrapper =>
            _checkCompositeGDTWrapper ??= new(_facade, () => CheckToys);

        [Refreshable]
        public DatumAndMaterialModifierGDTWrapper DatumPrimary =>
            _datumPrimary ??= new(_facade, () => CheckToys, GDTDatumOrder.Primary);

        [Refreshable]
        public DatumAndMaterialModifierGDTWrapper DatumSecondary =>
            _datumSecondary ??= new(_facade, () => CheckToys, GDTDatumOrder.Secondary);

        [Refreshable]
        public DatumAndMaterialModifierGDTWrapper DatumTertiary =>
            _datumTertiary ??= new(_facade, () => CheckToys, GDTDatumOrder.Tertiary);

        [Refreshable]
        public GDTCrossSectionCriteriaToleranceWrapper CrossSectionCriteriaToleranceWrapper =>
            _crossSectionCriteriaToleranceWrapper ??= new(_facade, () => CheckToys);

        [Refreshable]
        public GDTOpposedPointsCriteriaToleranceWrapper OpposedPointsCriteriaToleranceWrapper =>
            _opposedPointsCriteriaToleranceWrapper ??= new(_facade, () => CheckToys);

        [Refreshable]
        public UnequallyDisposedWrapper UnequallyDisposedWrapper =>
            _unequallyDisposedWrapper ??= new(_facade, () => CheckToys);

        [Refreshable]
        public UnequallyDisposedCompositeWrapper UnequallyDisposedCompositeWrapper =>
            _unequallyDisposedCompositeWrapper ??= new(_facade, () => CheckToys);

        [Refreshable]
        public DirectionFeaturesGDTWrapper DirectionFeaturesWrapper =>
            _directionFeaturesWrapper ??= new(_facade, () => CheckToys);

        [Refreshable]
        public PerUnitAreaFeaturesGDTWrapper PerUnitAreaFeaturesGDTWrapper =>
            _perUnitAreaFeaturesGDTWrapper ??= new(_facade, () => CheckToys);

        #endregion

        /// <summary>
        /// An empty set gives false, and any single check that cannot use datums makes the whole
        /// selection false.
        /// </summary>
        public bool CanCheckUseDatum => CheckToys.Any() && CheckToys.All(GetCanCheckUseDatum);

        /// <summary>
        /// The single-check control template appears only when exactly one check is selected.
        /// </summary>
        public bool ShowCheckControlTemplate => CheckToys.Count == 1;

        #endregion

        #region Private Methods

        public static bool GetCanCheckUseDatum(GDTCheckToy checkToy)
        {
            // Straightness, flatness, circularity, cylindricity and dimension checks return false;
            // every other check type returns true.
            if (checkToy is GDTCheckStraightnessToy or GDTCheckFlatnessToy or GDTCheckCircularityToy or
                GDTCheckCylindricityToy or GDTCheckDimensionToy)
            {
                //This check toy does not need to use datums.
                return false;
            }

            return true;
        }

        public override void ProcessorRefresh()
        {
            // Sections refresh through the base first, then the cached frame is dropped so the FCF
            // notification below rebuilds it from current data.
            base.ProcessorRefresh();
            _fcf = null;
            RaisePropertyChanged(nameof(CheckToys));
            RaisePropertyChanged(nameof(CheckToy));
            RaisePropertyChanged(nameof(ShowCheckControlTemplate));
            RaisePropertyChanged(nameof(CanCheckUseDatum));
            RaisePropertyChanged(nameof(FCF));
        }

        public override void OnCultureChanged()
        {
            // Clearing the cache forces the frame's text to be rebuilt on the next read.
            _fcf = null;
            RaisePropertyChanged(nameof(FCF));
            base.OnCultureChanged();
        }

        void OnGDTProfilePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any GD&T profile property change invalidates the cached frame, whichever property
            // changed.
            _fcf = null;
            RaisePropertyChanged(nameof(FCF));
        }

        #endregion Private Methods

        #region EventHandlers

        void OnToyCleaned(Toy cleanedToy)
        {
            // Only cleaned toys that are checks in this dialog's set trigger a refresh.
            if (cleanedToy is not GDTCheckToy checkToy || CheckToys == null)
            {
                return;
            }

            if (!CheckToys.Contains(checkToy))
            {
                return;
            }

            _facade.RequestRefresh(this);
        }
        
        void OnToyDetachedFromCubby(Toy detachedToy, Cubby detachedCubby, Thing parentOfDetachedCubby)
        {
            // Without a close action there is nothing to do, so detach events are ignored.
            if (CheckToys == null || ForceClose == null)
            {
                return;
            }

            // Detaching a GDT node closes the dialog only when its former parent is one of this
            // dialog's bucket holders. Nodes from other features return without closing.
            if (detachedToy is GdtNode)
            {
                if (parentOfDetachedCubby is Toy owningFeature && GdtBucketHolders.Any(holder => holder == owningFeature)) {
                    ForceClose();
                }
                return;
            }

            // Any other detached toy closes the dialog only if it is one of the edited checks.
            if (!CheckToys.Contains(detachedToy))
                return;

            //This toy has been removed. Close the dialog
            ForceClose();
        }

        #endregion EventHandlers
    }
}
