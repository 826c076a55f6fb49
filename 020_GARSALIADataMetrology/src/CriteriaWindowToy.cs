/*
 * Building toy that stores a list of Criteria values and keeps an optional Instrument in a
 * prescribed Instrument child cubby. The list is serialized after the base data and read back in
 * that order.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

[Blur("CriteriaWindowToy", 0)]
public class CriteriaWindowToy : MetrologyBuildingToy, IUpdateWhenWalked
{

	#region Cats

	public List<Criteria> WindowCriteriaList { get; set; } = new List<Criteria>();
	#endregion
	public CriteriaWindowToy()
	   
	{ }

 
	#region Serailization
	

	public override void Serialize(BlurSerializer s)
	{
		base.Serialize(s);
		s.Write(WindowCriteriaList);
	}

	protected CriteriaWindowToy(BlurSerializer s)
		: base(s)
	{
		WindowCriteriaList = s.ReadList<Criteria>();
	}
	#endregion

	/// <summary>
	/// The Instrument slot gets an empty cubby so that SetInstrument can place a toy in it; other
	/// slots use the base behaviour.
	/// </summary>
	public override Cubby MakePrescribedChild(PrescribedChild pc) => pc switch
	{
		PrescribedChild.Instrument => AddEmptyPrescribedCubby(pc),
		_ => base.MakePrescribedChild(pc),
	};

	/// <summary>
	/// Null removes the whole cubby. Otherwise the cubby is fetched or created, its toy is replaced
	/// and it is marked dirty.
	/// </summary>
	public void SetInstrument(Instrument? inst)
	{
		if (inst == null)
		{
			RemoveInstrument();
			return;
		}

		var cb = GetPrescribedChildOrAdd(PrescribedChild.Instrument);
		cb.ReplaceToy(inst, true, ToySwapChildrenAction.MakePrescribedChild);
		cb.MarkDirty();

	}

	public Instrument? GetInstrument() => (Instrument?)GetPrescribedChildsToy(PrescribedChild.Instrument);
	/// <summary>
	/// Does nothing when no Instrument cubby exists; otherwise the owning building, if there is
	/// one, removes it.
	/// </summary>
	private void RemoveInstrument()
	{
		var cb = GetPrescribedChild(PrescribedChild.Instrument);
		if (cb == null) return;


		GetBuilding()?.RemoveCubby(cb);
	}


}
