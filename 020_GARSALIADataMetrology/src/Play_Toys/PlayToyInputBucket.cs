/*
 * Abstract base for PlayToyWithData types whose data is an InputBucket; it guarantees a default
 * child bucket named Strings.Features. MakeRequiredChildren and MakePrescribedChild supply that
 * bucket. Subclasses that add their own buckets handle their own key and pass every other key up
 * to here.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayToyInputBucket")]
	public abstract class PlayToyInputBucket : PlayToyWithData<InputBucket>
	{
		protected PlayToyInputBucket()
		{
		}

		protected PlayToyInputBucket(BlurSerializer s) : base(s)
		{
		}

		public override void MakeRequiredChildren()
		{
			// The base runs first, so inherited required children exist before the default bucket
			// is ensured.
			base.MakeRequiredChildren();

			GetPrescribedChildOrAdd(PrescribedChild.InputBucket_Default);
		}

		public override Cubby MakePrescribedChild(PrescribedChild pc)
		{
			if (pc == PrescribedChild.InputBucket_Default)
				return AddPrescribedChild(new InputBucket(), pc);

			return base.MakePrescribedChild(pc);
		}

		public override string GetDefaultNameForPrescribedChild(PrescribedChild pc)
		{
			// Only the default bucket gets this name; every other key falls to the base.
			if (pc == PrescribedChild.InputBucket_Default)
			{
				return Strings.Features;
			}
			return base.GetDefaultNameForPrescribedChild(pc);
		}
	}
}
