/*
 * Holds the ordered list of stop instructions for a color bar.
 */
namespace UI.Interfaces.Data;

public interface IColorBarInstructionSet
{
	List<IColorBarStopInstruction> Instructions { get; }
}
