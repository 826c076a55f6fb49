/*
 * Pairs a TickLabel with a separate mark opacity that runs the other way from the label's. A
 * standard mark is 0.35 and its label 1.0; a zero mark is 1.0 and its label 0.35. Equality and the
 * hash use the opacity and the label but ignore VerticalAlignment.
 */
using GARSALIA.Core;

namespace UI.Interfaces.Data
{
    public class TickMark
    {
        private const double StandardOpacity = 0.35;
        private const double ZeroTickMarkOpacity = 1.0;

        public double Opacity { get; }

        /// <summary>
        /// Keeps the given label's own opacity, whatever it is, and gives the mark the standard
        /// opacity.
        /// </summary>
        public static TickMark CreateStandard(TickLabel label)
        {
            return new TickMark(label, StandardOpacity);
        }
        public static TickMark CreateStandard(string text)
        {
            return new TickMark(TickLabel.CreateStandard(text), StandardOpacity);
        }
        public static TickMark CreateZero(string text)
        {
            return new TickMark(TickLabel.CreateZero(text), ZeroTickMarkOpacity);
        }

        private TickMark(TickLabel label, double opacity)
        {
            Label = label;
            Opacity = opacity;
        }
        /// <summary>
        /// The copy shares the same label instance. VerticalAlignment isn't copied, so it starts at
        /// its default.
        /// </summary>
        public TickMark(TickMark t) : this(t.Label, t.Opacity) { }

        public TickLabel Label { get; }

        public TickMarkVerticalAlignment VerticalAlignment { get; set; }

        #region Equality Members

        private bool Equals(TickMark other)
        {
            if (!Opacity.Equals(other.Opacity)) return false;
            // object.Equals handles null labels and otherwise uses TickLabel's value equality.
            if (!object.Equals(Label, other.Label)) return false;

            return true;
        }

        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((TickMark)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (Opacity.GetHashCode() * 397) ^ (Label != null ? Label.GetHashCode() : 0);
            }
        }

        #endregion

        public override string ToString() => $"{Label}";
    }
}
