using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// A construction will use this behavior is the construction has child toys added to it, and all of the child toys
    /// are point directions.
    /// </summary>
    [Blur("GuidePointBehavior", 0)]
    public class GuidePointBehavior : PointBehavior
    {
        public GuidePointBehavior()
        {
        }

        public GuidePointBehavior(GuidePointBehavior other): base(other)
        {
        }

        protected GuidePointBehavior(BlurSerializer s) : base(s)
        {
        }

        #region IBehavior

        public override string DescriptiveName { get { return Strings.Guide_Point; } }

        /// <summary>
        /// Not sticky, so the construction can move to another behavior when its children stop
        /// being all point directions.
        /// </summary>
        public override bool IsSticky => false;

        #endregion
    }
}
