/*
 * Abstract play step with Instrument data that also allows a DestinationInstrument child cubby,
 * created empty on request. Other roles, including Data, fall back to PlayToyWithData.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[Blur("PlayToyWithInstrument")]
	public abstract class PlayToyWithInstrument : PlayToyWithData<Instrument>
	{
		public PlayToyWithInstrument()
		{
		}

		protected PlayToyWithInstrument(BlurSerializer s) : base(s)
		{
		}

		public override Cubby MakePrescribedChild(PrescribedChild pc)
		{
			if (pc == PrescribedChild.DestinationInstrument)
			{
				return AddEmptyPrescribedCubby(pc);
			}

			return base.MakePrescribedChild(pc);
		}
	}
}
