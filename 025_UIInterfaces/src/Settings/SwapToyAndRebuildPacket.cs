/*
 * Carries an old and a new toy view model together as one pair.
 */
using UI.Interfaces.Data;

namespace UI.Interfaces.Settings
{
	public class SwapToyAndRebuildPacket
	{
		public IToyViewModel OldViewModel { get; set; }
		public IToyViewModel NewViewModel { get; set; }
	}
}
