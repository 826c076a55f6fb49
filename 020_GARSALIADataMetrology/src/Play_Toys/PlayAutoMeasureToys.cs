/*
 * Keeps AutoMeasurePoints toys in their own child InputBucket, alongside the default bucket it
 * inherits. GetAutoMeasureBucket fetches that child, adding it on first request through
 * MakePrescribedChild. GetAutoMeasurePoints gathers every AutoMeasurePoints found anywhere beneath
 * that bucket.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayAutoMeasureToys")]
	public class PlayAutoMeasureToys : PlayToyInputBucket
	{
		public PlayAutoMeasureToys()
		{
		}

		protected PlayAutoMeasureToys(BlurSerializer s) : base(s)
		{
		}

		/// <summary>
		/// Returns a new list on each call, so changing the list does not change the bucket.
		/// </summary>
		public List<AutoMeasurePoints> GetAutoMeasurePoints()
		{
			return GetAutoMeasureBucket().GetDescendentToysOfType<AutoMeasurePoints>().ToList();
		}

		public InputBucket GetAutoMeasureBucket()
		{
			// The cast below relies on this child holding an InputBucket, which is what
			// MakePrescribedChild adds for this key.
			var badCubby = GetPrescribedChildOrAdd(PrescribedChild.InputBucket_AutoMeasurePoints);
			return (InputBucket)badCubby.Data;
		}

		public override Cubby MakePrescribedChild(PrescribedChild pc)
		{
			if (pc == PrescribedChild.InputBucket_AutoMeasurePoints)
				return AddPrescribedChild(new InputBucket(), pc);

			return base.MakePrescribedChild(pc);
		}
	}
}
