using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables
{
    /// <summary>
    /// Displays UI elements common to both imperfect tool bindings and dimension fitting bindings.
    /// 
    /// To pick a tolerance, use the dimension wizard.
    /// </summary>
    public abstract class DimensionInputsBindable : RefreshableVmBase
    {
        /// <summary>
        /// Set once in the constructor for use by derived classes. This base class never reads it.
        /// </summary>
        protected readonly IMeasurementTargetViewModel Vm;
        protected readonly IFacade Facade;


        public DimensionInputsBindable(IMeasurementTargetViewModel vm, IFacade facade)
        {
            Facade = facade;
            Vm = vm;
        }

        /// <summary>
        /// Each derived class supplies the button that starts picking its own dimension inputs.
        /// </summary>
        public abstract ButtonValue PickDimensionInputsButton { get; }
    }
}
