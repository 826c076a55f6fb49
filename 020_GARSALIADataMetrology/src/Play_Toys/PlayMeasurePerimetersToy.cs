/*
 * A PlayToyInputBucket that also keeps ScanInstructionSetToy entries in a child InputBucket under
 * InputBucket_ScanInstructionSets, adding that bucket on first request.
 */
using System.Collections.Generic;
using System.Linq;

using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayMeasurePerimetersToy")]
	public class PlayMeasurePerimetersToy : PlayToyInputBucket
	{
		public PlayMeasurePerimetersToy() { }
		protected PlayMeasurePerimetersToy(BlurSerializer s) : base(s) { }

		public InputBucket GetInstructionsBucket()
		{
			return (InputBucket)GetPrescribedChildOrAdd(PrescribedChild.InputBucket_ScanInstructionSets).Data;
		}

		/// <summary>
		/// Each read walks the bucket's descendants and builds a fresh list, and may add the
		/// bucket, so a read can change the tree and costs a full walk every time.
		/// </summary>
		public List<ScanInstructionSetToy> ScanInstructions => GetInstructionsBucket().GetDescendentToysOfType<ScanInstructionSetToy>().ToList();

		public override Cubby MakePrescribedChild(PrescribedChild pc)
		{
			// Only this key is handled here; other keys, including the default bucket, go up to
			// PlayToyInputBucket.
			if (pc == PrescribedChild.InputBucket_ScanInstructionSets)
				return AddPrescribedChild(new InputBucket(), pc);

			return base.MakePrescribedChild(pc);
		}

	}
}
