/*
 * Subclasses MetrologyBuildingToy with no members of its own; both constructors just forward to
 * the base.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.Spreadsheet
{
	[Blur("SpreadsheetToy")]
	public class SpreadsheetToy : MetrologyBuildingToy
	{
		public SpreadsheetToy() : base() { }
		protected SpreadsheetToy(BlurSerializer s) : base(s) { }
	}
}
