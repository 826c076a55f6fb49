namespace GARSALIA.Data.Metrology;

public partial class Alignment
{
	/// <summary>True when this alignment itself is live (not frozen), whatever a network it belongs to does.</summary>
	public bool IsAlignmentActiveIgnoreNetwork() => !IsFrozen;
}
