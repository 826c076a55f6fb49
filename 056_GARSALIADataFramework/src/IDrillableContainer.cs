namespace GARSALIA.Data.Framework
{
	/// <summary>
	/// A container whose cubby offers the go-to inputs or outputs command.
	/// </summary>
	public interface IDrillableContainer
	{
		//used for the goto inputs/outputs command on the <see cref="Cubby"/> context menu.
		bool HoldsInputsOrOutputs { get; }
	}

}
