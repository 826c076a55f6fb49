/*
 * A colour map settings profile holding a preset style and a stop placement, written and read by
 * BlurSerializer after the base profile's own fields. Equality looks at the style and the
 * placement's content, and Apply takes both from another Colorizer.
 */
using GARSALIA.Core.Interfaces;

namespace GARSALIA.Core
{
    /// <summary>
    /// Colour map settings profile of older versions: a preset style and the stop placement. It is read from old files
    /// and converted with <see cref="ColorizerStyleToColorizerSettingsConverter"/>.
    /// </summary>
    [Blur("Colorizer")]
    public class Colorizer : SettingsProfile<Colorizer>
    {
        public Colorizer() : base(SettingsProfileRole.None)
        {
        }

        /// <summary>
        /// Fields are read in exactly the order Serialize writes them: base fields, then Style,
        /// then StopValueSettings. Changing one side alone would misread the stream.
        /// </summary>
        protected Colorizer(BlurSerializer s) : base(s)
        {
            Style = s.Read<ColorizerStyleType>();
            StopValueSettings = (StopValueSettings)s.ReadObject();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Style);
            s.Write(StopValueSettings);
        }

        public ColorizerStyleType Style { get; set; } = ColorizerStyleType.TolerancedContinuous;

        public StopValueSettings StopValueSettings { get; set; } = new StopValueSettings();

        /// <summary>
        /// The only factory default is a new profile: toleranced continuous, default placement.
        /// </summary>
        public override IReadOnlyList<ISettingsProfile> FactoryDefaults => new[] { new Colorizer() };

        /// <summary>
        /// Placements are compared by content, so two separately built but identical placements
        /// count as equal.
        /// </summary>
        public override bool IsProfileEqual(ISettingsProfile value) =>
            value is Colorizer other && Style == other.Style && DynamicColorizerSettings.SameContent(StopValueSettings, other.StopValueSettings);

        public override void Apply(ISettingsProfile settings)
        {
            base.Apply(settings);
            if (settings is Colorizer other)
            {
                Style = other.Style;
                // The placement is deep-copied through BlurSerializer so the two profiles never
                // share one mutable object; a null stays null.
                StopValueSettings = other.StopValueSettings?.MakeCopy();
            }
        }
    }
}
