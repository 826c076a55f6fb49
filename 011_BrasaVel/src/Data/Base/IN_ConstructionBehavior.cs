/*
 * Holds a construction behaviour and its view model for scripts, after Initialize has asked for
 * the running script's context.
 */
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;

namespace BrasaVel.Data.Base
{
    /// <summary>
    /// Script wrapper of a construction behaviour and its view model.
    /// </summary>
    public class IN_ConstructionBehavior<TSettingsViewModel> : IN_Data
        where TSettingsViewModel : IConstructionBehaviorSettingsViewModel
    {
        public IN_ConstructionBehavior(IConstructionBehaviorViewModelBase<TSettingsViewModel> behaviorViewModel, ConstructionBehavior behavior)
        {
            Initialize();
            BehaviorViewModel = behaviorViewModel;
            // An explicitly passed behaviour wins. A null one falls back to the view model's
            // behaviour, and if both are null, Behavior stays null.
            Behavior = behavior ?? behaviorViewModel?.ConstructionBehavior;
        }

        public IConstructionBehaviorViewModelBase<TSettingsViewModel> BehaviorViewModel { get; }

        public ConstructionBehavior Behavior { get; }
    }
}
