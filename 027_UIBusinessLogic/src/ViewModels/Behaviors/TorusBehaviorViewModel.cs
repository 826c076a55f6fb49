/*
 * Gives torus behaviours their own view model type. All settings, fit and serialization handling
 * comes from the geometry base, and the protected constructor restores from a BlurSerializer
 * stream.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a torus construction behaviour.
    /// </summary>
    [Blur("TorusBehaviorViewModel")]
    public class TorusBehaviorViewModel : GeometryConstructionBehaviorViewModel<TorusBehavior>
    {
        protected TorusBehaviorViewModel(BlurSerializer s) : base(s) { }

        public TorusBehaviorViewModel(TorusBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }
    }
}
