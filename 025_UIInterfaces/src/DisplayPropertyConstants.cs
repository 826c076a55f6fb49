/*
 * Holds one asterisk marker for multiple values, in string and char form.
 */
namespace UI.Interfaces
{
	public static class DisplayPropertyConstants
	{
		public static readonly string MultipleWatermark = "*";
		public static readonly char MultipleWatermarkChar = '*';
	}
}
