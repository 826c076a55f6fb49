/*
 * Gives line behaviours their own view model type. All settings, fit and serialization handling
 * comes from the geometry base, and the protected constructor restores from a BlurSerializer
 * stream.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a line construction behaviour.
    /// </summary>
    [Blur("LineBehaviorViewModel")]
    public class LineBehaviorViewModel : GeometryConstructionBehaviorViewModel<LineBehavior>
    {
        protected LineBehaviorViewModel(BlurSerializer s) : base(s) { }

        public LineBehaviorViewModel(LineBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }
    }
}
