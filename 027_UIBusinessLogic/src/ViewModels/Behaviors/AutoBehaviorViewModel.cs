/*
 * Wraps an AutoFeatureBehavior in the shared geometry-construction behavior view model and adds
 * nothing of its own; both constructors only forward their arguments to the base.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    [Blur("AutoBehaviorViewModel")]
    public class AutoBehaviorViewModel : GeometryConstructionBehaviorViewModel<AutoFeatureBehavior>
    {
        public AutoBehaviorViewModel(AutoFeatureBehavior behavior, IFacade facade, Construction toy)
            : base(behavior, facade, toy)
        {
        }


        protected AutoBehaviorViewModel(BlurSerializer s) : base(s) { }
    }
}
