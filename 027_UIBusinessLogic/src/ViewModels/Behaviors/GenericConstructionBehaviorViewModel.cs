/*
 * Presents a construction behaviour that is not a geometry fit. It holds the behaviour, the facade
 * and an optional Toy, and lazily builds one settings view model through the overridable
 * CreateSettings. Facade assignment and processor refresh are both forwarded to that settings view
 * model, which is created on first use if needed. Serialize writes the behaviour, the Toy and the
 * settings in the order the stream constructor reads them back. The facade is not written, so a
 * restored instance needs OnFacadeAssigned.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    using Criteria = GARSALIA.Data.Metrology.Criteria;

    /// <summary>
    /// View model of a construction behaviour that is not a geometry fit; it carries only the
    /// common construction settings.
    /// </summary>
    [Blur("GenericConstructionBehaviorViewModel")]
    public class GenericConstructionBehaviorViewModel : RefreshableVmBase, IConstructionBehaviorViewModelBase<IConstructionBehaviorSettingsViewModel>
    {
        private IConstructionBehaviorSettingsViewModel _settings;

        public GenericConstructionBehaviorViewModel(ConstructionBehavior behavior, IFacade facade, Construction toy = null)
        {
            ConstructionBehavior = behavior;
            Facade = facade;
            Toy = toy;
        }

        /// <summary>
        /// Settings read from the stream are used as they are, so CreateSettings is not called for
        /// them.
        /// </summary>
        protected GenericConstructionBehaviorViewModel(BlurSerializer s)
        {
            ConstructionBehavior = (ConstructionBehavior)s.ReadObject();
            Toy = (Construction)s.ReadObject();
            _settings = (IConstructionBehaviorSettingsViewModel)s.ReadObject();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(ConstructionBehavior);
            s.Write(Toy);
            s.Write(Settings);
        }

        protected IFacade Facade { get; private set; }

        protected Construction Toy { get; }

        public ConstructionBehavior ConstructionBehavior { get; }

        public IConstructionBehaviorSettingsViewModel Settings => _settings ??= CreateSettings();

        public virtual bool ActualConstructionMethodVisible => true;

        /// <summary>
        /// The facade is stored before Settings is touched, so a settings view model created lazily
        /// here is built with the new facade.
        /// </summary>
        public void OnFacadeAssigned(IFacade facade)
        {
            Facade = facade;
            Settings.OnFacadeAssigned(facade);
        }

        public virtual Dictionary<Criteria, bool> GetDefaultCriteria() => new Dictionary<Criteria, bool>();

        public virtual List<Criteria> CriteriaTypesToHide() => new List<Criteria>();

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            Settings.ProcessorRefresh();
        }

        /// <summary>
        /// PointProjectorBehaviorViewModel overrides this to supply its own settings view model.
        /// </summary>
        protected virtual IConstructionBehaviorSettingsViewModel CreateSettings() =>
            new ConstructionBehaviorSettingsViewModel<ConstructionBehavior>(Facade, Toy, ConstructionBehavior);
    }
}
