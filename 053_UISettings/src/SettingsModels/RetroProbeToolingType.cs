/*
 * Retro probe tooling type that adds a probe tip, Ball or otherwise, to the base offsets. The tip
 * decides whether the offsets apply and which image is shown.
 */
using GARSALIA.Core;
using UI.Localization;

namespace UI.Settings.SettingsModels
{
    /// <summary>
    /// Schema 1 added the tip field. The deserializing constructor checks the saved schema before
    /// reading it.
    /// </summary>
    [Blur(nameof(RetroProbeToolingType), 1)]
    public class RetroProbeToolingType : ToolingType
    {
        #region Serialization

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // The tip is written after the base fields, in the same order the deserializing
            // constructor reads them back.
            s.Write(_retroProbe);
        }

        protected RetroProbeToolingType(BlurSerializer s)
            : base(s)
        {
            // Data saved before schema 1 has no tip, so it reads as Point.
            if (s.GetSavedSchema<RetroProbeToolingType>(this) >= 1)
                _retroProbe = s.Read<RetroProbe>();
        }

        #endregion

        /// <summary>
        /// The tip starts at its default enum value until RetroProbe is set.
        /// </summary>
        public RetroProbeToolingType(double radialOffset, double planarOffset)
            : base(radialOffset, planarOffset) {}
        public RetroProbeToolingType(RetroProbeToolingType other)
            : base(other) { _retroProbe = other._retroProbe; }

        RetroProbe _retroProbe;
        public RetroProbe RetroProbe {
            get => _retroProbe;
            set {
                // Setting the same tip again raises no PropertyChanged event.
                if (value == _retroProbe) return;
                _retroProbe = value;
                RaisePropertyChanged(nameof(RetroProbe));
            }
        }
        /// <summary>
        /// Offsets only apply for a Ball tip. Any other tip reports that neither radial nor planar
        /// offset is affected.
        /// </summary>
        public override bool AffectsRadialOffset
            => (RetroProbe == RetroProbe.Ball);
        public override bool AffectsPlanarOffset 
            => (RetroProbe == RetroProbe.Ball);
        public override bool RadialPlanarEqual
            => true;
        public override string Name
            => Strings.Retro_Probe;
        public override string ToolingIconResName
            => "RetroProbeIcon";
        /// <summary>
        /// Only Ball selects the ball image. Every other tip value falls to the point image.
        /// </summary>
        public override string AddToolingIconResName =>
            RetroProbe switch
            {
                RetroProbe.Ball => "BallProbeTipAndDimension",
                _ => "PointProbeTipAndDimension",
            };
    }
}
