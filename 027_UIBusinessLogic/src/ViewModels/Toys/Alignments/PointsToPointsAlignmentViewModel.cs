/*
 * Presents a points-to-points best-fit alignment in the UI. It exposes fit summary, settings, fit
 * details and inputs bindables, and owns colorizer and error-vector group settings, which it
 * serializes and hands out through provider interfaces. Serialize writes both settings after the
 * base data; the serialization constructor reads them back in the same order and picks a colorizer
 * conversion by saved schema. CommonInit, run from the public constructor and OnFacadeAssigned,
 * keeps existing colorizer settings or creates defaults, then replaces the colorizer view model,
 * containers and vector group bindable. A toy rename among its inputs marks the toy dirty.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Geometry;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.ViewModels.Toys.Alignments
{
    /// <summary>
    /// Facade for an Points to Points Alignment.
    /// </summary>
    [Blur("PointsToPointsAlignmentViewModel", 2)]
    public class PointsToPointsAlignmentViewModel : AlignmentToyViewModel,
                                                    IProvideColorizationSettingsViewModel,
                                                    IToyViewModel<IHaveColorizedOutput>, IVectorGroupSettingsProvider
    {
        private FitSummaryAlignmentBindable _fitSummaryAlignmentBindable;
        private PointToPointBestFitSettingsBindable _pointToPointBindable;
        private ErrorSetVecBestFitBindable _fitDetailsBindable;
        private BestFitInputsBindable _bestFitInputs;
        private VectorGroupSettings _vectorGroupSettings;
        private IVectorGroupBindable _vectorGroupBindable;
        private WorkingColorizerSettings _workingColorizerSettings;
        private IWorkingColorizerSettingsViewModel _workingColorizerSettingsVm;

        public PointsToPointsAlignmentViewModel(Alignment toy, IFacade facade)
            : base(toy, facade)
        {
            CommonInit();
        }

        /// <summary>
        /// Write order must match the read order in the serialization constructor: colorizer
        /// settings first, then vector group settings.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(_workingColorizerSettings);
            s.Write(_vectorGroupSettings);
        }

        protected PointsToPointsAlignmentViewModel(BlurSerializer s)
            : base(s)
        {
            // Chooses the colorizer conversion by schema: 0 uses the legacy conversion, 1 converts
            // dynamic colorizer settings, and 2 or higher reads working colorizer settings.
            var schema = s.GetSavedSchema<PointsToPointsAlignmentViewModel>(this);

            WorkingColorizerSettings.DeserializationHelper helper;
            if (schema >= 1)
                helper = schema == 1 ? WorkingColorizerSettings.DeserializationHelper.ConvertFromDynamicColorizerSettings : WorkingColorizerSettings.DeserializationHelper.ConvertFromWorkingColorizerSettings;
            else
                helper = WorkingColorizerSettings.DeserializationHelper.ConvertFromLegacyColorizaterSettings;

            _workingColorizerSettings = helper.Deserialize(s);
            // Read second, matching the order in Serialize.
            _vectorGroupSettings = (VectorGroupSettings)s.ReadObject();
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();

            CommonInit();
        }

        private void CommonInit()
        {
            // Settings restored by deserialization are kept; defaults are only created when none
            // exist.
            if (_workingColorizerSettings == null)
            {
                _workingColorizerSettings = CreateDefaultColorizerSettings();
            }

            // CommonInit can run more than once, so the previous view model is disposed before
            // being replaced.
            _workingColorizerSettingsVm?.Dispose();
            _workingColorizerSettingsVm = new WorkingColorizerSettingsViewModel(this.Facade, this);

            PointsContainer = new ContainerDetail
            {
                IsExpanded = true,
                IsContentLocked = () => Toy.Locked,
            };

            // The profiles view model is fetched through a delegate. The group shows only while
            // the toy has at least one colorized output, and the lambdas are re-evaluated on each
            // check.
            ColorizationGroup = new SettingsProfileContainerDetail(() => DynamicColorizerSettingsVm?.ConfigureProfilesVm, SettingsProfileExpanderType.Blue)
            {
                ShowBasedOnIsVisible = true,
                IsVisible = () => Toy.GetColorizedOutputs().Any(),
                IsContentLocked = () => Toy.Locked,
            };

            _vectorGroupBindable?.Dispose();
            // The previous bindable is disposed for the same reason as the colorizer view model,
            // then rebuilt for the ErrorVectors role.
            _vectorGroupBindable = Bindables.VectorGroupBindable.Create<PointsToPointsAlignmentViewModel>(Facade, this, PrescribedChild.ErrorVectors);
        }

        public override string IconResource => "BestFitPointsToPointsIcon";

        [Container(Group.Points, Group.None, 1000, Order = 10)]
        public ContainerDetail PointsContainer { get; private set; }

        [Container(Group.Colorization, Group.None, 1000, Order = 60)]
        public SettingsProfileContainerDetail ColorizationGroup { get; private set; }

        [Property(Group.Summary, false, 0, PreferedTemplates.AlignmentFitSummaryTemplate)]
        public FitSummaryAlignmentBindable FitSummaryAlignmentBindable =>
        _fitSummaryAlignmentBindable ??= new FitSummaryAlignmentBindable(
            Facade,
            Toy,
            FitDetailsBindable,
            () => Toy.LastFitResults,
            IsOutsideTolerance
        );

        [Drillable]
        public PointToPointBestFitSettingsBindable Settings => _pointToPointBindable
                                                              ??= new PointToPointBestFitSettingsBindable(Facade, Toy.YieldList());

        [Property(Group.Details, false, 0, PreferedTemplates.BestFitErrorSetVecTemplate)]
        public ErrorSetVecBestFitBindable FitDetailsBindable => _fitDetailsBindable
                                                                              ??= new ErrorSetVecBestFitBindable(Facade, Toy);

        [Drillable(Group.Points)]
        public BestFitInputsBindable BestFitInputs => _bestFitInputs ??= new BestFitInputsBindable(Facade, Toy);
        #region Vector Group

        /// <summary>
        /// The role argument is ignored: one settings object serves every role and is created with
        /// defaults on first request.
        /// </summary>
        public VectorGroupSettings GetVectorGroupSettings(PrescribedChild _)
        {
            return _vectorGroupSettings ??= new VectorGroupSettings();
        }

        /// <summary>
        /// After storing the new settings, the bindable is disposed and rebuilt so that the
        /// bindable in use is built with the new settings in place.
        /// </summary>
        public void SetVectorGroupSettings(VectorGroupSettings settings, PrescribedChild _)
        {
            _vectorGroupSettings = settings;
            _vectorGroupBindable?.Dispose();
            _vectorGroupBindable = Bindables.VectorGroupBindable.Create<PointsToPointsAlignmentViewModel>(Facade, this, PrescribedChild.ErrorVectors);
        }

        #endregion

        #region Colorization

        /// <summary>
        /// The role is ignored and the same instance is returned every time; it is non-null once
        /// CommonInit has run.
        /// </summary>
        public WorkingColorizerSettings GetColorizerSettings(PrescribedChild role)
        {
            return _workingColorizerSettings;
        }

        [Drillable(Group.Vectors)]
        [Composite(CompositeGroup.VectorGroup, null, 10, true)]
        public IVectorGroupBindable VectorGroupBindable => _vectorGroupBindable;

        public IVectorGroupBindable GetVectorGroupBindable(PrescribedChild _)
        {
            return VectorGroupBindable;
        }

        [Property(PreferedTemplate = PreferedTemplates.ColorizerTemplate, Group = Group.Colorization)]
        public IWorkingColorizerSettingsViewModel DynamicColorizerSettingsVm => _workingColorizerSettingsVm;

        public IWorkingColorizerSettingsViewModel GetColorizerSettingsViewModel(PrescribedChild _)
        {
            return _workingColorizerSettingsVm;
        }

        #endregion Colorization

        /// <summary>
        /// Only the fit details bindable is notified, and only if it was created; the base call
        /// follows.
        /// </summary>
        public override void OnDeleted()
        {
            _fitDetailsBindable?.OnDeleted();

            base.OnDeleted();
        }

        /// <summary>
        /// Releases the two disposable members that CommonInit creates before the base cleanup.
        /// </summary>
        protected override void OnDispose()
        {
            _workingColorizerSettingsVm?.Dispose();
            _vectorGroupBindable?.Dispose();

            base.OnDispose();
        }

        /// <summary>
        /// Collects the point reducibles from the nominal and actual input buckets, including those
        /// inside drill containers, into a set. The HashSet removes items present in both buckets.
        /// If any renamed item is in that set, the toy is marked dirty for the compute engine. For
        /// example, renaming one actual input point marks it dirty, while an empty list or only
        /// unrelated points marks nothing.
        /// </summary>
        public void OnPointReduciblesChangedName(List<IPointReducible> ptReduciblesWhoseNameChanged)
        {
            var localNames = new HashSet<GARSALIA.Geometry.IPointReducible>(Toy.GetNominalInputBucket().GetChildToysOfTypeAndDrillContainers<GARSALIA.Geometry.IPointReducible>());
            localNames.UnionWith(Toy.GetActualInputBucket().GetChildToysOfTypeAndDrillContainers<GARSALIA.Geometry.IPointReducible>());

            if (ptReduciblesWhoseNameChanged.Any(localNames.Contains))
            {
                Facade.Building.ComputeEngine.MarkDirty(Toy);
            }
        }
    }
}
