/*
 * A PlayToyInputBucket declared at schema 1; loading data saved at an older schema also adds its
 * required children and default bucket.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayExportQDAS", 1)]
	public class PlayExportQDAS : PlayToyInputBucket
	{
		public PlayExportQDAS()
		{
		}

		protected PlayExportQDAS(BlurSerializer s) : base(s)
		{
			// Data saved at schema 0 takes this branch; schema 1 data skips it.
			if (s.GetSavedSchema(this) < 1)
			{
				MakeRequiredChildren();
				GetPrescribedChildOrAdd(PrescribedChild.InputBucket_Default);
			}
		}
	}
}
