/*
 * Wraps a ConeBehavior for the UI; apart from its default criteria, which extend the base set with
 * the cone's vertex position and diameter, everything comes from the base view model.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    using Criteria = GARSALIA.Data.Metrology.Criteria;

    [Blur("ConeBehaviorViewModel")]
    public class ConeBehaviorViewModel : GeometryConstructionBehaviorViewModel<ConeBehavior>
    {
        /// <summary>
        /// Protected constructor taking a BlurSerializer, passed unchanged to the base; the public
        /// constructor below is the one the factory uses.
        /// </summary>
        protected ConeBehaviorViewModel(BlurSerializer s) : base(s) { }
        public ConeBehaviorViewModel(ConeBehavior behavior, IFacade facade, Construction toy)
            : base(behavior, facade, toy)
        {
        }

        /// <summary>
        /// Adds vertex X, Y, Z and diameter, all enabled. Add throws on any key the base already supplies.
        /// </summary>
        public override Dictionary<Criteria, bool> GetDefaultCriteria()
        {
            Dictionary<Criteria, bool> defaultCriteria = base.GetDefaultCriteria();
            defaultCriteria.Add(Criteria.VertexX, true);
            defaultCriteria.Add(Criteria.VertexY, true);
            defaultCriteria.Add(Criteria.VertexZ, true);
            defaultCriteria.Add(Criteria.Diameter, true);
            return defaultCriteria;
        }

    }
}
