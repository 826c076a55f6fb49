/*
 * Gives plane behaviours their own view model type. All settings, fit and serialization handling
 * comes from the geometry base, and the protected constructor restores from a BlurSerializer
 * stream.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a plane construction behaviour.
    /// </summary>
    [Blur("PlaneBehaviorViewModel")]
    public class PlaneBehaviorViewModel : GeometryConstructionBehaviorViewModel<PlaneBehavior>
    {
        protected PlaneBehaviorViewModel(BlurSerializer s) : base(s) { }

        public PlaneBehaviorViewModel(PlaneBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }
    }
}
