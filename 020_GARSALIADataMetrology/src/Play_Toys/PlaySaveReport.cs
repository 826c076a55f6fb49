/*
 * A PlayToyWithData typed to ReportToy that adds no state of its own.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlaySaveReport")]
	public class PlaySaveReport : PlayToyWithData<ReportToy>
	{
		public PlaySaveReport()
		{
		}

		protected PlaySaveReport(BlurSerializer s) : base(s)
		{
		}
	}
}
