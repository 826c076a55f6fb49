/*
 * Mirrors the CAD curve view model but for CADFeatureBehavior: Length is appended to the base
 * default criteria and ShowCloudExtractionSettings is fixed to false.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Behaviors
{
    [Blur("CADFeatureBeahviorViewModel")]
    public class CADFeatureBehaviorViewModel : GeometryConstructionBehaviorViewModel<CADFeatureBehavior>
    {
        protected CADFeatureBehaviorViewModel(BlurSerializer s) : base(s) { }
        public CADFeatureBehaviorViewModel(CADFeatureBehavior behavior, IFacade facade, Construction toy)
            : base(behavior, facade, toy)
        {
        }

        /// <summary>
        /// Builds on the base dictionary rather than a new one, so every base default survives;
        /// adding a Length key the base already holds would throw.
        /// </summary>
        public override Dictionary<GARSALIA.Data.Metrology.Criteria, bool> GetDefaultCriteria()
        {
            Dictionary<GARSALIA.Data.Metrology.Criteria, bool> defaultCriteria = base.GetDefaultCriteria();
            defaultCriteria.Add(GARSALIA.Data.Metrology.Criteria.Length, true);
            return defaultCriteria;
        }

        public override bool ShowCloudExtractionSettings => false;
    }
}
