/*
 * Wraps a CircleBehavior for the UI and extends the base default criteria with the circle's center
 * and size measures.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    using Criteria = GARSALIA.Data.Metrology.Criteria;

    [Blur("CircleBehaviorViewModel")]
    public class CircleBehaviorViewModel : GeometryConstructionBehaviorViewModel<CircleBehavior>
    {
        protected CircleBehaviorViewModel(BlurSerializer s) : base(s) { }
        public CircleBehaviorViewModel(CircleBehavior behavior, IFacade facade, Construction toy)
            : base(behavior, facade, toy)
        {
        }

        /// <summary>
        /// Appends CenterX, CenterY, Radius and Diameter to the dictionary from the base; Add
        /// throws ArgumentException if any of these keys is already present, so the base must not
        /// supply them.
        /// </summary>
        public override Dictionary<Criteria, bool> GetDefaultCriteria()
        {
            Dictionary<Criteria, bool> defaultCriteria = base.GetDefaultCriteria();
            defaultCriteria.Add(Criteria.CenterX, true);
            defaultCriteria.Add(Criteria.CenterY, true);
            defaultCriteria.Add(Criteria.Radius, true);
            defaultCriteria.Add(Criteria.Diameter, true);
            
            return defaultCriteria;
        }
    }
}
