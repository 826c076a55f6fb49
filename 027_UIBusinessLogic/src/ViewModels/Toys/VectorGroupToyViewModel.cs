/*
 * Exposes a vector group toy's display settings, statistics, fit details and colorization panel,
 * but keeps almost no vector settings of its own. It finds the parent computable, stepping past a
 * cross-section cut toy to that cut's own parent. It then gets the parent's view model and
 * forwards settings and bindable requests to it for this toy's role. Colorizer settings are
 * reached the same way, through the toy that produces colorized output. Schema 0 data stores
 * vector settings inline; these are held until OnFacadeAssigned, pushed to the parent, then
 * dropped. Containers and bindables are built lazily on first read.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("VectorGroupToyViewModel", 1)]
    public class VectorGroupToyViewModel : ToyViewModel<VectorGroupToy>, IProvideValuesForColorizedOutputVm, IHaveAccessToToyThatCreatesColorizedOutput, IRespondToCleaningViewModel, IVectorGroupSettingsProvider, ICalloutProvider, ISummaryStatistics
    {
        /// <summary>
        /// Holds vector settings read from schema 0 data until a facade exists. It is null
        /// otherwise, and again after OnFacadeAssigned forwards it.
        /// </summary>
        private VectorGroupSettings _legacyVectorGroupSettings;
        /// <summary>
        /// Only OnCleaned touches this set here, emptying it.
        /// </summary>
        public readonly GarsaliaThreadSafeHashSet<int> VectorHighlightList = new GarsaliaThreadSafeHashSet<int>();

        public VectorGroupToyViewModel(VectorGroupToy toy, IFacade facade)
            : base(toy, facade)
        {
            InitColorizationGroup();
        }

        protected VectorGroupToyViewModel(BlurSerializer s) : base(s)
        {
            // Schema 0 streams hold a colorizer settings object followed by vector settings. The
            // first object is read only to move past it, so the two reads must keep this order.
            if (s.GetSavedSchema<VectorGroupToyViewModel>(this) == 0)
            {
                s.ReadObject();//ColorizerSettings
                _legacyVectorGroupSettings = (VectorGroupSettings)s.ReadObject();
            }
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            // The settings can't be forwarded in the constructor because VectorProvider needs
            // Facade. Clearing the field afterwards stops a later call from applying them again.
            if (_legacyVectorGroupSettings != null)
            {
                SetVectorGroupSettings(_legacyVectorGroupSettings, Toy.Role);
                _legacyVectorGroupSettings = null;
            }
            // Built here as well as in the public constructor, because the deserializing
            // constructor does not create ColorizationGroup.
            InitColorizationGroup();
        }

        public override void OnRestored()
        {
            base.OnRestored();
            Facade.ColorBarManager.AddColorBarProvider(Toy);
        }

        private void InitColorizationGroup()
        {
            // The profiles view model is passed as a delegate, so each use looks it up again and
            // follows whatever colorizer settings view model is current.
            ColorizationGroup = new SettingsProfileContainerDetail(()=> WorkingColorizerSettingsVm?.ConfigureProfilesVm, SettingsProfileExpanderType.Blue)
            {
                IsContentLocked = () => Toy.Locked
            };
        }

        #region VectorStats
        /// <summary>
        /// While no provider or settings are reachable, these read as defaults. For example,
        /// magnification and offsets are 0, label magnification and density are 1, and negative
        /// transparency is 255.
        /// </summary>
        public double VectorMagnification => VectorSettings?.Magnification ?? 0;
        public double PositionOffset => VectorSettings?.PositionOffset ?? 0;

        public double LengthOffset => VectorSettings?.LengthOffset ?? 0;

        public int VectorLineThickness => VectorSettings?.LineThickness ?? 0;

        public double VectorLabelMagnification => VectorSettings?.LabelMagnification ?? 1;

        public double LabelDensity => VectorSettings?.LabelDensity ?? 1;

        public bool ShowBackground => VectorSettings?.ShowBackground ?? false;

        public VectorGraphicType VectorGraphicType => VectorSettings?.GraphicType ?? VectorGraphicType.Line;

        public double SpikeRadius => VectorSettings?.SpikeRadius ?? 0;

        public bool ShowLabels => VectorSettings?.ShowLabels ?? false;

        public double NegativeTransparency => VectorSettings?.NegativeVectorTransparency ?? 255;

        public bool NegativeVectorsAlwaysOnTop => VectorSettings?.NegativeVectorsAlwaysOnTop ?? false;
        #endregion

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            ((IRefreshable)VectorGroupBindable)?.ProcessorRefresh();
        }

        [CanBeNull]
        public IHaveColorizedOutput GetToyThatCreatesColorizedOutput()
        {
            // A cross-section cut sits between this toy and the toy that computes it, so exactly
            // one level is skipped. The result is null if the parent does not implement
            // IHaveColorizedOutput.
            IComputable parent = Toy.MyComputable;
            if (parent is CrossSectionCutToy crossSectionCutToy)
                parent = crossSectionCutToy.MyComputable;


            return parent as IHaveColorizedOutput;
        }

        /// <summary>
        /// Keeps the colorizing toy's view model only if it can supply colorizer settings view
        /// models; otherwise the result is null and WorkingColorizerSettingsVm is null too.
        /// </summary>
        [CanBeNull]
        private IProvideColorizationSettingsViewModel ColorizationSettingsProvider =>
            GetToyThatCreatesColorizedOutput().GetToyViewModel(Facade) as IProvideColorizationSettingsViewModel;

        [Property(Order = 1000, PreferedTemplate = "ColorizerTemplate", Group = Group.Colorization)]
        public IWorkingColorizerSettingsViewModel WorkingColorizerSettingsVm => ColorizationSettingsProvider?.GetColorizerSettingsViewModel(Toy.Role);

        public IHaveColorizableData GetColorizableOutput()
        {
            return Toy;
        }

        public override string IconResource { get => "VectorGroupIcon"; }

        public override AdornmentIcon AdornmentIcon
        {
            get
            {
                AdornmentIcon baseIcon = base.AdornmentIcon;
                // A base icon takes priority. The invalid-toy alert and its tooltip apply only
                // when the base reports none.
                if (baseIcon != AdornmentIcon.None) return baseIcon;

                if (!Toy.Valid)
                {
                    AdornmentToolTip = PropertyStrings.Entity_is_not_currently_valid_;
                    return AdornmentIcon.AlertIcon;
                }

                return baseIcon;
            }
        }

        #region Composites / Containers
        [Container(Group.Statistics, Order = 50)]
        public ContainerDetail StatisticsGroup => _statisticsGroup ?? (_statisticsGroup = new ContainerDetail { IsExpanded = true, IsContentLocked = () => Toy.Locked });


        [Container(Group.Vectors, Order = 100)]
        public ContainerDetail VectorGroupContainer => _vectorGroupContainer ?? (_vectorGroupContainer = new ContainerDetail { IsExpanded = true, IsContentLocked = () => Toy.Locked });

        [Container(Group.Colorization, Order = 150)]
        public SettingsProfileContainerDetail ColorizationGroup { get; private set; }

        private IVectorGroupSettingsProvider VectorProvider
        {
            get
            {
                IComputable parent = Toy.MyComputable;
                if (parent is CrossSectionCutToy crossSectionCutToy)
                    parent = crossSectionCutToy.MyComputable;

                // Settings for this toy are stored on the parent's view model, found through the
                // view model manager. The result is null when that view model is not a settings
                // provider.
                return Facade.ViewModelManager.ViewModelForToy((Toy)parent) as IVectorGroupSettingsProvider;
            }
        }

        [Composite(CompositeGroup.VectorGroup, order: 10, major: true)]
        [Drillable(Group.Vectors)]
        public IVectorGroupBindable VectorGroupBindable => GetVectorGroupBindable(Toy.Role);

        public IVectorGroupBindable GetVectorGroupBindable(PrescribedChild role = PrescribedChild.Main)
        {
            return VectorProvider?.GetVectorGroupBindable(role);
        }

        public VectorGroupSettings GetVectorGroupSettings(PrescribedChild role = PrescribedChild.Main)
        {
            return VectorProvider?.GetVectorGroupSettings(role);
        }

        public void SetVectorGroupSettings(VectorGroupSettings settings, PrescribedChild role)
        {
            // Settings are written under Toy.Role; the role parameter is not passed on.
            VectorProvider?.SetVectorGroupSettings(settings, Toy.Role);
        }
        /// <summary>
        /// Every VectorStats property reads through this, so each read repeats the parent and view
        /// model lookup.
        /// </summary>
        private VectorGroupSettings VectorSettings => GetVectorGroupSettings(Toy.Role);
        #endregion

        #region StatisticsTab
        /// <summary>
        /// Statistics come from the toy's signed magnitudes. A value is flagged only when the toy
        /// has a tolerance and that tolerance reports it as outside; with no tolerance nothing is
        /// flagged.
        /// </summary>
        [Composite(CompositeGroup.ComparisonSummary, template: "VectorGroupStatisticsTemplate"),
         Drillable(Group.Statistics),
         DynamicDataGroup("Statistics", DynamicDataFieldGroup.Statistics)]
        public IStatisticsBindable SummaryStatisticsBindable =>
           _summaryStatisticsBindable ?? (_summaryStatisticsBindable = new StatisticsBindable(Facade, () => new StatisticsDouble(Toy?.GetSignedMagnitudes()), val => Toy.GetTolerance()?.IsOutsideTolerance(val) == true));
        #endregion

        #region FitDetails

        [Refreshable,
         DynamicDataField("Fit_Details", DynamicDataFieldType.Text, 50)]
        public VectorGroupFitDetailsBindable FitDetailsBindable => _fitDetailsBindable ?? (_fitDetailsBindable = new VectorGroupFitDetailsBindable(Facade, Toy));
        #endregion

        #region PropCleaning
        /// <summary>
        /// Empties the highlight set when the view model is cleaned.
        /// </summary>
        public void OnCleaned()
        {
            VectorHighlightList.Clear();
        }
        #endregion

        #region Dispose

        protected override void OnDispose()
        {
            // The lazily created fit details bindable may never have been read, hence the null
            // check before disposing.
            _fitDetailsBindable?.Dispose();
            base.OnDispose();
        }

        public override void OnDeleted()
        {
            // The fit details bindable is told of the deletion before the base class handles it.
            _fitDetailsBindable?.OnDeleted();
            base.OnDeleted();
        }
        #endregion

        /// <summary>
        /// Backing fields for the members above that are created on first read.
        /// </summary>
        protected VectorGroupToyCalloutInformation _calloutInfo;
        private VectorGroupFitDetailsBindable _fitDetailsBindable;
        private ContainerDetail _statisticsGroup;
        private ContainerDetail _vectorGroupContainer;
        private StatisticsBindable _summaryStatisticsBindable;

        /// <summary>
        /// Created on first read, bound to this view model with a fixed template name.
        /// </summary>
        public ICalloutInformation CalloutInfo => _calloutInfo ?? (_calloutInfo = new VectorGroupToyCalloutInformation(this, "RegionalValueStatisticsCalloutTemplate"));
        public string ReportingFrame { get; }

        /// <summary>
        /// The toy itself acts as the tolerance deviation provider.
        /// </summary>
        public ISetToleranceDeviationProvider ToleranceProvider => Toy;
    }
}
