using System.Drawing;

namespace UI.Graphics3D
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Black or white, whichever contrasts more with the color (by relative luminance).
        /// </summary>
        public static Color GetBlackOrWhiteWithMostContrast(this Color color)
        {
            static double Lin(byte c) => c / 255.0 <= 0.03928 ? c / 255.0 / 12.92 : Math.Pow((c / 255.0 + 0.055) / 1.055, 2.4);
            var l = 0.2126 * Lin(color.R) + 0.7152 * Lin(color.G) + 0.0722 * Lin(color.B);
            return (l + 0.05) / 0.05 > 1.05 / (l + 0.05) ? Color.Black : Color.White;
        }

        extension(Color color)
        {
            /// <summary>
            /// Whether a colour was given: the empty colour stands for none (for example a toy's
            /// override colour that the user never set).
            /// </summary>
            public bool IsValid => !color.IsEmpty;
        }
    }
}
