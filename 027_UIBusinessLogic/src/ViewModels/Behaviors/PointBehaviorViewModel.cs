/*
 * Gives point behaviours their own view model type. All settings, fit and serialization handling
 * comes from the geometry base, and the protected constructor restores from a BlurSerializer
 * stream.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a point construction behaviour.
    /// </summary>
    [Blur("PointBehaviorViewModel")]
    public class PointBehaviorViewModel : GeometryConstructionBehaviorViewModel<PointBehavior>
    {
        protected PointBehaviorViewModel(BlurSerializer s) : base(s) { }

        public PointBehaviorViewModel(PointBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }
    }
}
