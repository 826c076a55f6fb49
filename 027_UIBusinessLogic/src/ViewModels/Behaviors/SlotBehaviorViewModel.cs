/*
 * Gives slot behaviours their own view model type. All settings, fit and serialization handling
 * comes from the geometry base, and the protected constructor restores from a BlurSerializer
 * stream.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a slot construction behaviour.
    /// </summary>
    [Blur("SlotBehaviorViewModel")]
    public class SlotBehaviorViewModel : GeometryConstructionBehaviorViewModel<SlotBehavior>
    {
        protected SlotBehaviorViewModel(BlurSerializer s) : base(s) { }

        public SlotBehaviorViewModel(SlotBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }
    }
}
