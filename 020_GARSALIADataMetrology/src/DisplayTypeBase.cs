/*
 * Shared base for display wrappers. It holds the formatter and provides the single
 * rounding-and-formatting routine that every subclass uses.
 */
namespace GARSALIA.Data.Metrology
{
    public abstract class DisplayTypeBase
    {
        public static string NullText => "---";

        protected DisplayTypeBase(IDisplayFormatter displayFormatter)
        {
            DisplayFormatter = displayFormatter;
        }

        protected IDisplayFormatter DisplayFormatter { get; }

        /// <summary>
        /// Rounds with the given mode first, then prints with exactly that many decimals. For
        /// example, 1.25 with 1 digit gives "1.2" under ToEven and "1.3" under AwayFromZero. The
        /// decimal separator follows the current culture.
        /// </summary>
        public static string GetFormattedString(double value, int digits, System.MidpointRounding roudingMode)
        {
            var rounded = System.Math.Round(value, digits, roudingMode);
            return rounded.ToString($"F{digits}");
        }
    }
}
