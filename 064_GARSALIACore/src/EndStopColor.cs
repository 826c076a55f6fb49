using System.Drawing;

namespace GARSALIA.Core
{
    /// <summary>
    /// Colours of an end (limit) stop of a colour map; end stops cannot be removed.
    /// </summary>
    [Blur("EndStopColor")]
    public class EndStopColor : StopColor
    {
        public EndStopColor(Color above, Color below) : base(above, below)
        {
        }

        public EndStopColor(Color color) : base(color)
        {
        }

        protected EndStopColor(BlurSerializer s) : base(s)
        {
        }

        /// <summary>A new grey end stop, for colour maps that have no valid stops.</summary>
        public static EndStopColor CreateInvalidGrayEndStop => new EndStopColor(StopColorSettingsFactory.GrayNotBackgroundColor);

        public override StopColor MakeCopy() => new EndStopColor(Above, Below);
    }
}
