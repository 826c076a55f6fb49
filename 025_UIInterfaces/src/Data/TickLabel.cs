/*
 * An immutable pair of text and opacity for a tick label, made through factories that fix the
 * opacity: 1.0 for standard labels, 0.35 for zero labels and 0.5 for the infinity symbols. Create
 * turns a color stop into a label. Equality is by value, so labels with the same text and opacity
 * compare equal.
 */
using GARSALIA.Core;
using UI.Interfaces.UI;

namespace UI.Interfaces.Data
{
    public class TickLabel
    {
        private const double StandardOpacity = 1.0;
        private const double ZeroLabelOpacity = 0.35;
        private const double InfinityLabelOpactiy = 0.5;

        /// <summary>
        /// Every constructor passes through the private one, which overwrites this initial value.
        /// </summary>
        public double Opacity { get; } = StandardOpacity;

        public static TickLabel CreateStandard(string text)
        {
            return new TickLabel(text, StandardOpacity);
        }
        public static TickLabel CreateZero(string text)
        {
            return new TickLabel(text, ZeroLabelOpacity);
        }
        public static TickLabel CreatePositiveInfinity()
        {
            return new TickLabel(PositiveInfinity, InfinityLabelOpactiy);
        }
        public static TickLabel CreateNegativeInfinity()
        {
            return new TickLabel(NegativeInfinity, InfinityLabelOpactiy);
        }


        private TickLabel(string text, double opacity)
        {
            Opacity = opacity;
            Text = text;
        }
        public TickLabel(TickLabel t) : this(t.Text, t.Opacity) { }

        public static string NegativeInfinity => "-∞";
        public static string PositiveInfinity => "+∞";

        public static TickLabel Create(WorkingColorStop s, IConvertDoubleToDisplayString convertToDisplay)
        {
            // Positive and negative infinity become the symbol labels. Any other value, including
            // NaN, is formatted by the display converter.
            if (Double.IsPositiveInfinity(s.Value))
                return CreatePositiveInfinity();
            if (Double.IsNegativeInfinity(s.Value))
                return CreateNegativeInfinity();

            return CreateStandard(convertToDisplay.ConvertValueToDisplay(s.Value));
        }

        public string Text { get; }

        #region Equality Members

        private bool Equals(TickLabel other)
        {
            if (Text != other.Text) return false;
            // double.Equals compares the opacities exactly, with no tolerance.
            if (!Opacity.Equals(other.Opacity)) return false;
            return true;
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same type, so an instance of a derived type never equals a
            // TickLabel.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((TickLabel)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // unchecked lets the multiplication by 397 wrap on overflow instead of throwing.
                // Null text hashes as 0.
                return ((Text != null ? Text.GetHashCode() : 0) * 397) ^ Opacity.GetHashCode();
            }
        }

        #endregion

        /// <summary>
        /// Null text prints as an empty string.
        /// </summary>
        public override string ToString() => Text ?? "";
    }
}
