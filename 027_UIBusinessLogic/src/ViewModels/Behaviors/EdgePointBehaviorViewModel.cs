/*
 * Gives edge point behaviours their own view model type. Settings, fit summary, fit details and
 * serialization are inherited unchanged from the geometry base. The protected constructor rebuilds
 * an instance from a BlurSerializer stream.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a edge point construction behaviour.
    /// </summary>
    [Blur("EdgePointBehaviorViewModel")]
    public class EdgePointBehaviorViewModel : GeometryConstructionBehaviorViewModel<EdgePointBehavior>
    {
        protected EdgePointBehaviorViewModel(BlurSerializer s) : base(s) { }

        public EdgePointBehaviorViewModel(EdgePointBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }
    }
}
