using System.Drawing;

namespace GARSALIA.Core
{
    /// <summary>
    /// Named colours used for display items.
    /// </summary>
    public static class ColorFunctions
    {
        /// <summary>Colour of fit-error vectors.</summary>
        public static Color LightGreen() => Color.LightGreen;
    }
}
