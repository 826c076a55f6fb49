/*
 * Gives ellipse behaviours their own view model type. All settings, fit and serialization handling
 * is inherited from the geometry base, and the protected constructor restores from a
 * BlurSerializer stream.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a ellipse construction behaviour.
    /// </summary>
    [Blur("EllipseBehaviorViewModel")]
    public class EllipseBehaviorViewModel : GeometryConstructionBehaviorViewModel<EllipseBehavior>
    {
        protected EllipseBehaviorViewModel(BlurSerializer s) : base(s) { }

        public EllipseBehaviorViewModel(EllipseBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }
    }
}
