/*
 * A PlayToyInputBucket whose loading constructor first lets the base read its state, then makes
 * sure the required children and the default bucket exist.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayExportCriteria")]
	public class PlayExportCriteria : PlayToyInputBucket
	{
		public PlayExportCriteria()
		{
		}

		protected PlayExportCriteria(BlurSerializer s) : base(s)
		{
			MakeRequiredChildren();
			GetPrescribedChildOrAdd(PrescribedChild.InputBucket_Default);
		}
	}
}
