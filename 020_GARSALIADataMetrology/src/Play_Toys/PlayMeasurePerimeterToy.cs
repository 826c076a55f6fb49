/*
 * An obsolete PlayToyWithInstrument that can be loaded but not saved: Serialize throws, while the
 * loading constructor defers to the base. GetPerimeterBucket returns the child InputBucket kept
 * under InputBucket_InclusionPoints, creating it on first request.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using System;

namespace GARSALIA.Data.Metrology.Play_Toys
{
	[Blur("PlayMeasurePerimeterToy")]
	[Obsolete]
	public class PlayMeasurePerimeterToy : PlayToyWithInstrument
	{
		public PlayMeasurePerimeterToy()
		{
		}

		protected PlayMeasurePerimeterToy(BlurSerializer s) : base(s)
		{
		}

		public override void Serialize(BlurSerializer s)
		{
			// Any attempt to save this type stops here, so a tree holding one cannot be written
			// out.
			throw new InvalidOperationException();
		}

		public InputBucket GetPerimeterBucket()
		{
			return (InputBucket)GetPrescribedChildOrAdd(PrescribedChild.InputBucket_InclusionPoints).Data;
		}

		public override Cubby MakePrescribedChild(PrescribedChild pc)
		{
			if (pc == PrescribedChild.InputBucket_InclusionPoints)
				return AddPrescribedChild(new InputBucket(), pc);

			return base.MakePrescribedChild(pc);
		}
	}
}
