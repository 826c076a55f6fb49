/*
 * View model for a Construction toy, with all of its behaviour inherited from
 * ConstructionToyViewModelBase, which is closed over Construction and the construction behaviour
 * and settings view model interfaces. Only two constructors are declared here. One rebuilds the
 * object from a BlurSerializer and the other wraps a live toy with the facade.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// This represents Construction Toy ViewModel
    /// </summary>
    [Blur(nameof(ConstructionToyViewModel), 0)]
    public class ConstructionToyViewModel : ConstructionToyViewModelBase<Construction, IConstructionBehaviorViewModelBase<IConstructionBehaviorSettingsViewModel>, IConstructionBehaviorSettingsViewModel>
    {       
        #region SERIALIZATION
        /// <summary>
        /// Deserialization path: schema 0 adds no fields of its own, so all state is read by the
        /// base constructor.
        /// </summary>
        protected ConstructionToyViewModel(BlurSerializer s) : base(s) 
        {
            // v0 does nothing
        }
        #endregion SERIALIZATION

        #region INITIALIZTION & TEARDOWN
        public ConstructionToyViewModel(Construction toy, IFacade facade): base(toy, facade)
        {
        }
        #endregion INITIALIZTION & TEARDOWN
    }
}
