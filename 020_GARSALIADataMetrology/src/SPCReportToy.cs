/*
 * Report toy that adds nothing to ReportToy beyond its own serialized type registration.
 */
namespace GARSALIA.Data.Metrology
{
    using GARSALIA.Core;

    [Blur("SPCReportToy", 0)]
    public class SPCReportToy : ReportToy
    {
        public SPCReportToy()
        {
        }

        protected SPCReportToy(BlurSerializer s)
            : base(s)
        {
        }
    }
}
