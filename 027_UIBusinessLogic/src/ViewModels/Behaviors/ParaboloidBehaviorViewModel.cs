/*
 * Gives paraboloid behaviours their own view model type. Settings, fit summary, fit details and
 * serialization are inherited from the geometry base, and the protected constructor restores from
 * a BlurSerializer stream.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a paraboloid construction behaviour.
    /// </summary>
    [Blur("ParaboloidBehaviorViewModel")]
    public class ParaboloidBehaviorViewModel : GeometryConstructionBehaviorViewModel<ParaboloidBehavior>
    {
        protected ParaboloidBehaviorViewModel(BlurSerializer s) : base(s) { }

        public ParaboloidBehaviorViewModel(ParaboloidBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }
    }
}
