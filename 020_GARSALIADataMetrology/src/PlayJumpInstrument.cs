/*
 * A play step that holds a destination Instrument in a DestinationInstrument child cubby, besides
 * the Instrument data it inherits. That cubby is created empty on demand through
 * MakePrescribedChild, and setting null removes it.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[Blur("PlayJumpInstrument")]
	public class PlayJumpInstrument : PlayToyWithData<Instrument>
	{
		public PlayJumpInstrument() { }
		protected PlayJumpInstrument(BlurSerializer s) : base(s) { }


		public void SetDestinationInstrument(Instrument inst)
		{
			if (inst == null)
			{
				RemoveDestinationInstrument();
			}
			else
			{
				GetPrescribedChildOrAdd(PrescribedChild.DestinationInstrument)
					.ReplaceToy(inst);
			}
		}

		public Instrument GetDestinationInstrument()
		{
			// Returns null when no destination cubby exists yet.
			if (GetPrescribedChild(PrescribedChild.DestinationInstrument) is { } cubby)
			{
				return (Instrument)cubby.GetToy();
			}

			return null;
		}

		void RemoveDestinationInstrument()
		{
			if (GetPrescribedChild(PrescribedChild.DestinationInstrument) is not { } cubby)
			{
				return;
			}

			// Removal goes through the building, so when the toy has no building nothing is
			// removed.
			GetBuilding()?.RemoveCubby(cubby);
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
