/*
 * Abstract base view model for dimension-feature toys of type T. It keeps which toleranced
 * criteria are active and builds a criteria-set provider measured against the toy's reporting
 * frame or the building's working frame. It exposes input names, a criteria button, a frame
 * selector and the container groups the other properties sit in. Active criteria are saved after
 * base data, and an older save format is converted on load. The criteria set and the provider are
 * both built lazily and share the same ActiveCriteria instance. The provider is disposed with the
 * view model.
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.ViewModels.Criteria;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.ReportOptions
{
    /// <summary>
    /// Schema 1; data saved at schema 0 goes through the ActiveCriteriaSettings branch of the
    /// deserializing constructor.
    /// </summary>
    [Blur(nameof(DimensionFeatureViewModel<DimensionFeatureToy>), 1)]
    public abstract class DimensionFeatureViewModel<T> : MeasurementTargetViewModel<T>, ICriteria where T : DimensionFeatureToy
    {
        private ActiveCriteria _activeCriteria;
        private ITolerancedCriteriaSetProvider _criteriaSetProvider;
        public TextValue _beginToyName;
        public TextValue _endToyName;
        protected DimensionInputsBindable _dimensionInputsBindable;
        private DimensionFrameSelectorBindable _frameSelectorBindable;
        protected CalloutInformation _calloutInfo;
        
        [Container(Group.DimensionInputs, Order = 50)]
        public ContainerDetail DimensionInputsContainer { get; } = new ContainerDetail { IsExpanded = true };

        [Container(Group.Settings, Order = 100)]
        public ContainerDetail SettingsContainer { get; } = new ContainerDetail { IsExpanded = true };

        [Container(Group.Nominal, Order = 150)]
        public ContainerDetail NominalGroup { get; } = new ContainerDetail { IsExpanded = true };

        [Container(Group.Actual, Order = 200)]
        public ContainerDetail ActualGroup { get; } = new ContainerDetail { IsExpanded = true };

        /// <summary>
        /// The toy is cast to T, so a toy that is not a T throws InvalidCastException here.
        /// </summary>
        protected DimensionFeatureViewModel(DimensionFeatureToy toy, IFacade facade) : base((T)toy, facade)
        {
            CommonInit();
        }

        protected DimensionFeatureViewModel(BlurSerializer s) : base(s)
        {
            // Schema 1 and later store the ActiveCriteria object itself. Older data stored
            // settings that are converted here, and null settings leave the field null.
            if (s.GetSavedSchema(this) >= 1)
                _activeCriteria = (ActiveCriteria)s.ReadObject();
            else
            {
                var activeCriteriaSettings = (ActiveCriteriaSettings) s.ReadObject();
                _activeCriteria = activeCriteriaSettings?.ToActiveCriteria();
            }

            // Skipped when nothing was loaded; the ActiveCriteria getter later builds a default
            // set instead.
            _activeCriteria?.SetOrAddActiveStartingStates(GetDefaultCriteria);
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        private void CommonInit()
        {
            IsFrozenDisplay = GetFrozenDisplayProperty();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // Writes through the property, so a view model that never touched criteria saves a
            // default-built set, not null.
            s.Write(ActiveCriteria);
        }

        protected override bool InTolerance() => CriteriaSetProvider.AllActiveAreInTolerance;

        /// <summary>
        /// A null or empty tolerance collection both give false.
        /// </summary>
        protected override bool HasTolerance() => Toy.CriteriaTolerances?.Any() == true;

        public ActiveCriteria ActiveCriteria
        {
            get => _activeCriteria ?? (_activeCriteria = new ActiveCriteria(GetDefaultCriteria));
        }

        private Dictionary<GARSALIA.Data.Metrology.Criteria, bool> GetDefaultCriteria
        {
            get
            {
                // The subclass's criterion is added as active on top of the all-GDT defaults.
                // Dictionary.Add throws if that key is already present, so CriteriaToDefaultToTrue
                // must not be among the defaults.
                var d = ActiveCriteriaDefaults.AllGDTCriteriaActive;
                d.Add(CriteriaToDefaultToTrue, true);
                return d;
            }
        }

        protected abstract GARSALIA.Data.Metrology.Criteria CriteriaToDefaultToTrue { get; }
        
        /// <summary>
        /// Created once with the shared ActiveCriteria. GetFrameOfReference is passed as a
        /// delegate, so the frame is looked up when the provider asks for it, not when it is
        /// created.
        /// </summary>
        [Refreshable]
        public ITolerancedCriteriaSetProvider CriteriaSetProvider => _criteriaSetProvider ??
            (_criteriaSetProvider = new TolerancedCriteriaSetProvider(this, GetFrameOfReference, ActiveCriteria));

        private NTransform GetFrameOfReference()
        {
            // Uses the reporting frame's transform when the toy has one, otherwise the building's
            // working frame.
            return Toy.ReportingFrame?.Transform ?? Facade.Building.Converter.WorkingFrame;
        }
        
        [Property(Order = 5, PreferedTemplate = "BoolEntryLabelLeft")]
        public BoolValue IsFrozenDisplay { get; private set; }

        /// <summary>
        /// Shows the name of the first child in the input bucket; the text is null if the bucket,
        /// child or toy is missing.
        /// </summary>
        [Property(Group.DimensionInputs, Order = 10, PreferedTemplate = "TextReadOnlyLabelLeft")]
        public ITextValue BeginToyName => _beginToyName ?? (_beginToyName = new TextValue(()=>Facade, () => PropertyStrings.End_A)
        {
            DataSource = () => Toy.GetInputBucket()?.Children.FirstOrDefault()?.GetToy()?.Name
        });

        /// <summary>
        /// Same lookup as BeginToyName, but for the second child (index 1).
        /// </summary>
        [Property(Group.DimensionInputs, Order = 20, PreferedTemplate = "TextReadOnlyLabelLeft")]
        public ITextValue EndToyName => _endToyName ?? (_endToyName = new TextValue(()=>Facade, () => PropertyStrings.End_B)
        {
            DataSource = () => Toy.GetInputBucket()?.Children.ElementAtOrDefault(1)?.GetToy()?.Name
        });

        [Property(Order = 20, PreferedTemplate = "ButtonNoLabel", Intersectable = true)]
        public MultiCriteriaButtonValue ShowCriteriaSet => GetShowCriteriaSetButtonValue();

        /// <summary>
        /// The selector is built once and acts on this toy alone.
        /// </summary>
        [Property(Group.Settings, Order = 15, PreferedTemplate = "DimensionFrameSelectorTemplate")]
        public DimensionFrameSelectorBindable FrameSelectorBindable => _frameSelectorBindable ?? (_frameSelectorBindable =
                        new DimensionFrameSelectorBindable(Facade, Toy.YieldList<DimensionFeatureToy>()));

        public override void ProcessorRefresh()
        {
            // The inputs bindable is queued for refresh before the base refresh runs.
            Facade.RequestRefresh(_dimensionInputsBindable);
            base.ProcessorRefresh();
        }

        public string ReportingFrame => Toy.ReportingFrame?.Name;

        public void OnCleaned()
        {
            // Only raises change notification for HasDeviationData, and only when callout info
            // exists.
            _calloutInfo?.RaisePropertyChanged(nameof(_calloutInfo.HasDeviationData));
        }

        public abstract ICalloutInformation CalloutInfo { get; }

        protected override void OnDispose()
        {
            // Going through the property creates the provider if it was never used, so there is
            // always an instance to dispose.
            CriteriaSetProvider.Dispose();
            base.OnDispose();
        }

        IToyWithTolerancedCriteriaSet IToyViewModel<IToyWithTolerancedCriteriaSet>.Toy => Toy;

        public override void OnToyRenamed(List<Toy> runningListOfToysThatWereRenamed)
        {
            // Base renaming runs first, then each prescribed child slot tied to a dimension is
            // renamed against the same running list.
            base.OnToyRenamed(runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ChildInputBucket, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ChildBeginFeature, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ChildEndFeature, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ChildNominalFeature, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ChildReportingTransform, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ProjectedPlane, runningListOfToysThatWereRenamed);
            RenamePrescribedChildIfApplicable(PrescribedChild.ChildLeadFeature, runningListOfToysThatWereRenamed);
        }
    }
}
