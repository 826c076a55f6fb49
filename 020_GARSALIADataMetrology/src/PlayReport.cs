/*
 * A play step whose data child holds a ReportToy.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
	[Blur("PlayReport")]
	public class PlayReport : PlayToyWithData<ReportToy>
	{
		public PlayReport() { }
		protected PlayReport(BlurSerializer s) : base(s) { }
	}
}
