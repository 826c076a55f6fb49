/*
 * Base view model for geometry fit behaviours. It holds the behaviour, an optional Toy
 * construction and the facade, and lazily builds the settings view model, fit summary and fit
 * details. CreateSettings uses a settings type found once per TBehavior, a concrete class deriving
 * directly from GeometryBehaviorSettingsViewModel<TBehavior>, or falls back to that generic class.
 * Serialize writes the behaviour, the Toy, the settings and both coverage values in the order the
 * stream constructor reads them. The facade is not written and arrives through OnFacadeAssigned.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    using Criteria = GARSALIA.Data.Metrology.Criteria;

    /// <summary>
    /// Base view model of a geometry construction behaviour: its settings view model, fit summary
    /// and fit details, and the minimum coverage choice.
    /// </summary>
    [Blur]
    public class GeometryConstructionBehaviorViewModel<TBehavior> : RefreshableVmBase, IGeometryConstructionBehaviorViewModel
        where TBehavior : GeometryBehavior
    {
        /// <summary>
        /// Not readonly, because OnFacadeAssigned replaces it. The settings and fit view models
        /// capture it only when they are first created.
        /// </summary>
        private IFacade _facade;
        private readonly Construction _toy;
        private IGeometryBehaviorSettingsViewModel _settings;
        private IFitSummaryBindable _fitSummary;
        private ConstructionFitDetailsBindable _fitDetails;

        public GeometryConstructionBehaviorViewModel(TBehavior behavior, IFacade facade, Construction toy = null)
        {
            Behavior = behavior;
            _facade = facade;
            _toy = toy;
        }

        protected GeometryConstructionBehaviorViewModel(BlurSerializer s)
        {
            Behavior = (TBehavior)s.ReadObject();
            _toy = (Construction)s.ReadObject();
            _settings = (IGeometryBehaviorSettingsViewModel)s.ReadObject();
            MinCoverageValue = s.ReadDouble();
            UseMinCoverageValue = s.ReadBool();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(Behavior);
            s.Write(_toy);
            s.Write(Settings);
            s.Write(MinCoverageValue);
            s.Write(UseMinCoverageValue);
        }

        protected TBehavior Behavior { get; }

        public ConstructionBehavior ConstructionBehavior => Behavior;

        public IGeometryBehaviorSettingsViewModel Settings => _settings ??= CreateSettings();

        /// <summary>
        /// Null without a Toy. Otherwise it is built once over lambdas, so each read sees the Toy's
        /// current statistics, error set, tolerance and lock state. The same tolerance test is
        /// passed for both out-of-tolerance callbacks.
        /// </summary>
        public IFitSummaryBindable FitSummaryBindable => _toy == null ? null : _fitSummary ??= new ErrorStatisticsViewModel(_facade,
            () => _toy.ErrorStatistics, () => _toy.LastErrorSet,
            v => _toy.GetTolerance().IsOutsideTolerance(v), v => _toy.GetTolerance().IsOutsideTolerance(v),
            () => !_toy.Locked, () => ShowFitResultsOutputProperties);

        public ConstructionFitDetailsBindable FitDetailsBindable => _toy == null ? null : _fitDetails ??= new ConstructionFitDetailsBindable(_facade, _toy);

        public virtual bool ShowCloudExtractionSettings => Settings.CloudExtractionSettings != null;

        public virtual bool ShowMeshExtractionSettings => Settings.MeshExtractionSettings != null;

        public virtual bool ShowFitResultsOutputProperties => _toy?.ErrorStatistics != null;

        public virtual bool ShowFitDetails => _toy?.LastErrorSet != null;

        public virtual bool ActualConstructionMethodVisible => true;

        public double MinCoverageValue { get; set; }

        public bool UseMinCoverageValue { get; set; }

        public void OnFacadeAssigned(IFacade facade)
        {
            _facade = facade;
            Settings.OnFacadeAssigned(facade);
        }

        /// <summary>Criteria shown by default for this kind of feature; subclasses add theirs.</summary>
        public virtual Dictionary<Criteria, bool> GetDefaultCriteria() => new Dictionary<Criteria, bool>();

        public virtual List<Criteria> CriteriaTypesToHide() => new List<Criteria>();

        /// <summary>
        /// The fit summary is refreshed only if it already exists and implements IRefreshable,
        /// whereas Settings is created on demand here.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            Settings.ProcessorRefresh();
            (_fitSummary as IRefreshable)?.ProcessorRefresh();
        }

        /// <summary>
        /// Builds the behaviour's own settings view model (the class derived from the geometry
        /// settings view model of this behaviour), or the plain geometry one when there is none.
        /// </summary>
        protected virtual IGeometryBehaviorSettingsViewModel CreateSettings() => SettingsViewModelType != null
            ? (IGeometryBehaviorSettingsViewModel)Activator.CreateInstance(SettingsViewModelType, _facade, _toy, Behavior)
            : new GeometryBehaviorSettingsViewModel<TBehavior>(_facade, _toy, Behavior);

        /// <summary>
        /// Because this is a static field of a generic class, the assembly scan runs once per
        /// TBehavior. Only a class whose immediate base is exactly
        /// GeometryBehaviorSettingsViewModel&lt;TBehavior&gt; matches, and the first one found is
        /// used. It needs a constructor taking facade, Toy and behaviour for
        /// Activator.CreateInstance.
        /// </summary>
        private static readonly Type SettingsViewModelType = typeof(GeometryBehaviorSettingsViewModel<TBehavior>).Assembly.GetTypes()
            .FirstOrDefault(t => !t.IsAbstract && t.BaseType == typeof(GeometryBehaviorSettingsViewModel<TBehavior>));
    }
}
