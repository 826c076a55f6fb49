/*
 * Gives sphere behaviours their own view model type. Settings, fit results and serialization are
 * inherited from the geometry base, and the protected constructor restores from a BlurSerializer
 * stream.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a sphere construction behaviour.
    /// </summary>
    [Blur("SphereBehaviorViewModel")]
    public class SphereBehaviorViewModel : GeometryConstructionBehaviorViewModel<SphereBehavior>
    {
        protected SphereBehaviorViewModel(BlurSerializer s) : base(s) { }

        public SphereBehaviorViewModel(SphereBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }
    }
}
