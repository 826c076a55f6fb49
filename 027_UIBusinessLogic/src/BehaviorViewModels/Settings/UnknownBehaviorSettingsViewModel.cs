/*
 * Settings view model for the unknown behavior that adds nothing of its own. Both constructors
 * only pass through to the generic geometry behavior base; one of them is used for serialization.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;

namespace UI.BusinessLogic.BehaviorViewModels.Settings
{
    [Blur(nameof(UnknownBehaviorSettingsViewModel))]
    public class UnknownBehaviorSettingsViewModel: GeometryBehaviorSettingsViewModel<UnknownBehavior>
    {
        protected UnknownBehaviorSettingsViewModel(BlurSerializer s): base(s)
        {
        }

        public UnknownBehaviorSettingsViewModel(UI.Interfaces.Data.IFacade facade, Construction toy, UnknownBehavior beh) : base(facade, toy, beh)
        {
        }
    }
}
