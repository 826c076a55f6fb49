/*
 * Declares a serializable PlayToyWithData over Alignment data, with a parameterless constructor
 * and one that deserializes through the base.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.CADAlignment;
using GARSALIA.GDT;
using GARSALIA.Optimization;

namespace GARSALIA.Data.Metrology
{
	[BlurAttribute ("PlayAlignment", 0)]
	public class PlayAlignment : PlayToyWithData<Alignment>
	{
		public PlayAlignment () { }

		protected PlayAlignment (BlurSerializer s) : base (s) { }
	}
}
