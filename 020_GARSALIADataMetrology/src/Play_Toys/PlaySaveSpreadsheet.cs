/*
 * A PlayToyWithData typed to the SpreadsheetToy from the Spreadsheet namespace; it adds no state,
 * and loading defers to the base.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Spreadsheet;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlaySaveSpreadsheet")]
	public class PlaySaveSpreadsheet : PlayToyWithData<SpreadsheetToy>
	{
		public PlaySaveSpreadsheet()
		{
		}

		protected PlaySaveSpreadsheet(BlurSerializer s) : base(s)
		{
		}
	}
}
