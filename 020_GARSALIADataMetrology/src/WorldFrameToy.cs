/*
 * Marks the world frame as computed output that can never be deleted. On duplication, it maps the
 * source world frame to a new plain FrameToy copied from it instead of to a second world frame.
 */
using System.Collections.Generic;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [BlurAttribute("WorldFrameToy", 0)]
    public class WorldFrameToy : FrameToy, IDuplicationPostProcessing
    {
        #region Core Behaviors
        public override string DescriptiveName => Strings.World_Frame;
        public override bool IsComputedOutput => true;

        public WorldFrameToy()
        {
        }

        protected WorldFrameToy(BlurSerializer s) : base(s)
        {
        }
        #endregion

        public override DeleteQueryResultType CanBeDeleted(bool isParentDeletePending = false)
        {
            return DeleteQueryResultType.Forbidden;
        }
        #region IDuplicationPostProcessing Members

        public override void DuplicationPostProcessing(
	        MetrologyBuildingToy sourceToy,
	        Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup,
	        GarsaliaDuplicationUserInfo duplicationOptions)
        {
	        base.DuplicationPostProcessing(sourceToy, sourceToTargetLookup, duplicationOptions);
            WorldFrameToy oldWFT = (WorldFrameToy) sourceToy;
            // Dictionary.Add throws on an existing key, so any entry for the source is removed
            // before the FrameToy replacement is added.
            sourceToTargetLookup.Remove(oldWFT);

            FrameToy newWFT = new FrameToy(oldWFT);
            sourceToTargetLookup.Add(oldWFT, newWFT);
        }
        #endregion
    }
}
