/*
 * Base for play steps that point at another toy, kept in a Data prescribed child cubby.
 * MakePrescribedChild creates that cubby empty on demand, and setting null removes it through the
 * building.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
	[Blur("PlayToyWithData")]
	public abstract class PlayToyWithData<T> : PlayToy, IUpdateWhenWalked
		where T : Toy
	{
		protected PlayToyWithData() { }
		protected PlayToyWithData(BlurSerializer s) : base(s) { }

		public virtual void SetData(T toy)
		{
			if (toy == null)
			{
				RemoveData();
			}
			else
			{
				GetPrescribedChildOrAdd(PrescribedChild.Data)
					.ReplaceToy(toy);
			}
		}

		void RemoveData()
		{
			if (GetPrescribedChild(PrescribedChild.Data) is not { } cubby)
			{
				return;
			}

			// Nothing is removed when the toy has no building.
			GetBuilding()?.RemoveCubby(cubby);
		}

		public T GetData()
		{
			if (GetPrescribedChild(PrescribedChild.Data) is { } cubby)
			{
				// Returns null when no cubby exists or its toy isn't a T.
				return cubby.GetToy() as T;
			}

			return null;
		}

		public override Cubby MakePrescribedChild(PrescribedChild pc)
		{
			if (pc == PrescribedChild.Data)
			{
				return AddEmptyPrescribedCubby(pc);
			}

			return base.MakePrescribedChild(pc);
		}
	}
}
