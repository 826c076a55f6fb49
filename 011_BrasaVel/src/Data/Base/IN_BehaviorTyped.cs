using UI.BusinessLogic.ViewModels.Behaviors.Settings;

namespace BrasaVel.Data.Base
{
    /// <summary>
    /// Script wrapper of a construction behaviour whose view model has the given type.
    /// </summary>
    public class IN_BehaviorTyped<TBehaviorViewModel, TSettingsViewModel> : IN_ConstructionBehavior<TSettingsViewModel>
        where TBehaviorViewModel : IConstructionBehaviorViewModelBase<TSettingsViewModel>
        where TSettingsViewModel : IConstructionBehaviorSettingsViewModel
    {
        public IN_BehaviorTyped(TBehaviorViewModel behaviorViewModel) : base(behaviorViewModel, behaviorViewModel.ConstructionBehavior)
        {
        }

        public TBehaviorViewModel ViewModel => (TBehaviorViewModel)BehaviorViewModel;
    }
}
