using System.Drawing;

namespace GARSALIA.Core
{
    /// <summary>
    /// Colours on both sides of a stop; equal sides give a gradient through the stop, different sides a step.
    /// </summary>
    [Blur("StopColor")]
    public class StopColor : IStopColor, IBlurSerializable
    {
        private Color _above;
        private Color _below;

        public StopColor(Color above, Color below)
        {
            _above = above;
            _below = below;
        }

        public StopColor(Color color) : this(color, color)
        {
        }

        protected StopColor(BlurSerializer s)
        {
            _above = s.ReadColor();
            _below = s.ReadColor();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(_above);
            s.Write(_below);
        }

        /// <summary>Raised when either colour changes.</summary>
        public event EventHandler Changed;

        public Color Above
        {
            get => _above;
            set
            {
                if (_above == value) return;
                _above = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public Color Below
        {
            get => _below;
            set
            {
                if (_below == value) return;
                _below = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        public virtual StopColor MakeCopy() => new StopColor(_above, _below);

        public bool HasSameColors(IStopColor other) => other != null && _above.ToArgb() == other.Above.ToArgb() && _below.ToArgb() == other.Below.ToArgb();

        /// <summary>Colour a fraction <paramref name="t"/> (0..1) of the way from <paramref name="a"/> to <paramref name="b"/>.</summary>
        public static Color Blend(Color a, Color b, double t)
        {
            int Mix(int x, int y) => (int)Math.Round(x + (y - x) * t);
            return Color.FromArgb(Mix(a.A, b.A), Mix(a.R, b.R), Mix(a.G, b.G), Mix(a.B, b.B));
        }
    }
}
