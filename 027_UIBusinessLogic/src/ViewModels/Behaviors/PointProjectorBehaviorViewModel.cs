/*
 * Presents a point projector behaviour through the non-geometry base. Only the settings factory is
 * replaced, so a PointProjectorBehaviorSettingsViewModel is created.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    /// <summary>
    /// View model of a point projector behaviour, with its own settings view model.
    /// </summary>
    [Blur("PointProjectorBehaviorViewModel")]
    public class PointProjectorBehaviorViewModel : GenericConstructionBehaviorViewModel
    {
        protected PointProjectorBehaviorViewModel(BlurSerializer s) : base(s) { }

        public PointProjectorBehaviorViewModel(PointProjectorBehavior behavior, IFacade facade, Construction toy = null)
            : base(behavior, facade, toy)
        {
        }

        /// <summary>
        /// The cast relies on the stored behaviour being a PointProjectorBehavior, which the public
        /// constructor's parameter type ensures.
        /// </summary>
        protected override IConstructionBehaviorSettingsViewModel CreateSettings() =>
            new PointProjectorBehaviorSettingsViewModel(Facade, Toy, (PointProjectorBehavior)ConstructionBehavior);
    }
}
