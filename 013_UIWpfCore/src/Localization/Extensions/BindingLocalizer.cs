using GARSALIA.Core;

namespace UI.WpfCore.Localization.Extensions
{
	/// <summary>
	/// Holds the shared buffer of resources localized for bindings.
	/// </summary>
	public class BindingLocalizer
	{
		private static GarsaliaThreadSafeDictionary<string, object> ResourceBuffer = new GarsaliaThreadSafeDictionary<string, object>();

		/// <summary>
		/// Clears the resource buffer; called from LocalizeDictionary's finalizer and leaves the buffer null.
		/// </summary>
		public static void ClearResourceBuffer()
		{
			ResourceBuffer?.Clear();
			ResourceBuffer = null;
		}
	}
}
