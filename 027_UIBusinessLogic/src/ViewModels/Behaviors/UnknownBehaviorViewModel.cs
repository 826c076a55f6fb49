using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a construction whose behaviour type is not known.
    /// </summary>
    [Blur("UnknownBehaviorViewModel")]
    public class UnknownBehaviorViewModel : GeometryConstructionBehaviorViewModel<UnknownBehavior>
    {
        protected UnknownBehaviorViewModel(BlurSerializer s) : base(s) { }

        public UnknownBehaviorViewModel(UnknownBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }
    }
}
