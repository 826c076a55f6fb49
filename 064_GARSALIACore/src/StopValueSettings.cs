/*
 * Holds where the limit and warning stops of a dynamic colour map are placed, as three parts that
 * are serialized in a fixed order. Any PropertyChanged from a part is re-raised as this object's
 * single Changed event. Both constructors set the three parts first and only then call Hook.
 */
namespace GARSALIA.Core
{
    /// <summary>
    /// Where the stops of a dynamic colour map are placed: the two limits and the warning offsets.
    /// </summary>
    [Blur("StopValueSettings")]
    public class StopValueSettings : IBlurSerializable
    {
        public StopValueSettings() : this(new HighLimitStopValueSettings(), new LowLimitStopValueSettings(), new WarningStopValueSettings())
        {
        }

        public StopValueSettings(HighLimitStopValueSettings high, LowLimitStopValueSettings low, WarningStopValueSettings warning)
        {
            HighLimitSettings = high;
            LowLimitSettings = low;
            WarningSettings = warning;
            Hook();
        }

        protected StopValueSettings(BlurSerializer s)
        {
            // The read order (high, low, warning) must match the write order in Serialize, or each
            // cast gets the wrong object.
            HighLimitSettings = (HighLimitStopValueSettings)s.ReadObject();
            LowLimitSettings = (LowLimitStopValueSettings)s.ReadObject();
            WarningSettings = (WarningStopValueSettings)s.ReadObject();
            // Hook subscribes to the parts just read, so it must come after all three are
            // assigned.
            Hook();
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(HighLimitSettings);
            s.Write(LowLimitSettings);
            s.Write(WarningSettings);
        }

        /// <summary>Raised when any of the settings changes.</summary>
        public event EventHandler Changed;

        public HighLimitStopValueSettings HighLimitSettings { get; }
        public LowLimitStopValueSettings LowLimitSettings { get; }
        public WarningStopValueSettings WarningSettings { get; }

        public StopValueSettings MakeCopy() =>
            new StopValueSettings((HighLimitStopValueSettings)HighLimitSettings.MakeCopy(), (LowLimitStopValueSettings)LowLimitSettings.MakeCopy(), WarningSettings.MakeCopy());

        private void Hook()
        {
            // The parts are get-only and never replaced, so these subscriptions stay valid and are
            // never removed.
            HighLimitSettings.PropertyChanged += (_, _) => Changed?.Invoke(this, EventArgs.Empty);
            LowLimitSettings.PropertyChanged += (_, _) => Changed?.Invoke(this, EventArgs.Empty);
            WarningSettings.PropertyChanged += (_, _) => Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
