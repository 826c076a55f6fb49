/*
 * Serializable options toy with no data of its own; ReportItemToy creates one as its
 * report-options child.
 */
namespace GARSALIA.Data.Metrology
{
    using GARSALIA.Core;
    using GARSALIA.Data.Framework;

    [Blur("ReportItemOptionsToy", 0)]
    public class ReportItemOptionsToy : MetrologyBuildingToy
    {
        public ReportItemOptionsToy()
        {
        }

        protected ReportItemOptionsToy(BlurSerializer s) : base(s)
        {

        }
    }
}
