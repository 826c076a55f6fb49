/*
 * Gives cylinder behaviours their own view model type. Settings, fit results and serialization all
 * come from the geometry base. The protected constructor restores an instance from a
 * BlurSerializer stream.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a cylinder construction behaviour.
    /// </summary>
    [Blur("CylinderBehaviorViewModel")]
    public class CylinderBehaviorViewModel : GeometryConstructionBehaviorViewModel<CylinderBehavior>
    {
        protected CylinderBehaviorViewModel(BlurSerializer s) : base(s) { }

        public CylinderBehaviorViewModel(CylinderBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }
    }
}
