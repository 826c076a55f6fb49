/*
 * Wraps a CADCurveBehavior for the UI, adding Length to the base default criteria and fixing
 * ShowCloudExtractionSettings to false.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    using Criteria = GARSALIA.Data.Metrology.Criteria;

    [Blur("CADCurveBeahviorViewModel")]
    public class CADCurveBehaviorViewModel : GeometryConstructionBehaviorViewModel<CADCurveBehavior>
    {
        protected CADCurveBehaviorViewModel(BlurSerializer s) : base(s) { }
        public CADCurveBehaviorViewModel(CADCurveBehavior behavior, IFacade facade, Construction toy)
            : base(behavior, facade, toy)
        {
        }

        /// <summary>
        /// Takes the base defaults and adds Length as enabled; Dictionary.Add throws if the base
        /// already supplied a Length entry.
        /// </summary>
        public override Dictionary<Criteria, bool> GetDefaultCriteria()
        {
            Dictionary<Criteria, bool> defaultCriteria = base.GetDefaultCriteria();
            defaultCriteria.Add(Criteria.Length, true);
            return defaultCriteria;
        }

        /// <summary>
        /// Fixed to false for this behavior.
        /// </summary>
        public override bool ShowCloudExtractionSettings => false;
    }
}
