namespace GARSALIA.Core
{
    /// <summary>
    /// The colours of a dynamic colour map and the style that decides which stops it has. Presets carry their
    /// <see cref="ColorizerStyleType"/>; an edited copy is <see cref="ColorizerStyleType.Custom"/>.
    /// </summary>
    [Blur("StopColorSettings")]
    public class StopColorSettings : IBlurSerializable
    {
        private readonly ColorizerStyleType _styleType;
        private ColorizationStyle _colorizationStyle;
        private StopColors _colors;

        public StopColorSettings(ColorizerStyleType styleType, ColorizationStyle colorizationStyle, StopColors colors)
        {
            _styleType = styleType;
            _colorizationStyle = colorizationStyle;
            Set(colors.OnColorizationStyleChanged(colorizationStyle));
        }

        protected StopColorSettings(BlurSerializer s)
        {
            _styleType = s.Read<ColorizerStyleType>();
            _colorizationStyle = s.Read<ColorizationStyle>();
            Set((StopColors)s.ReadObject());
        }

        public void Serialize(BlurSerializer s)
        {
            s.Write(_styleType);
            s.Write(_colorizationStyle);
            s.Write(_colors);
        }

        /// <summary>Raised when the style, the colour set or any stop colour changes.</summary>
        public event EventHandler Changed;

        public ColorizationStyle ColorizationStyle
        {
            get => _colorizationStyle;
            set
            {
                if (_colorizationStyle == value) return;
                _colorizationStyle = value;
                OnChanged(this, EventArgs.Empty);
            }
        }

        public StopColors Colors => _colors;

        private bool IsToleranced => _colorizationStyle is ColorizationStyle.Toleranced or ColorizationStyle.TolerancedWithWarning;

        /// <summary>Colour of the high tolerance stop; null when the style has no tolerance stops.</summary>
        public StopColor HighTolerance => IsToleranced ? _colors.HighTolerance : null;

        /// <summary>Colour of the low tolerance stop; null when the style has no tolerance stops.</summary>
        public StopColor LowTolerance => IsToleranced ? _colors.LowTolerance : null;

        public bool HasTolerancedStop() => HighTolerance != null || LowTolerance != null;

        public ColorizerStyleType GetColorizerStyleType() => _styleType;

        public StopColors CloneColors() => _colors.Clone();

        public StopColorSettings MakeCopy() => new StopColorSettings(_styleType, _colorizationStyle, CloneColors());

        /// <summary>A copy with its own colours, marked <see cref="ColorizerStyleType.Custom"/>.</summary>
        public StopColorSettings CloneForCustom() => CreateCustom(CloneColors(), _colorizationStyle);

        public static StopColorSettings CreateCustom(StopColors colors, ColorizationStyle colorizationStyle) =>
            new StopColorSettings(ColorizerStyleType.Custom, colorizationStyle, colors);

        /// <summary>Colours with <paramref name="numberOfStops"/> new percent stops; these settings are not changed.</summary>
        public StopColors ModifyPercentStops(int numberOfStops, PercentStopsColorStyle colorStyle) => _colors.WithPercentStops(numberOfStops, colorStyle);

        /// <summary>Uses <paramref name="colors"/> (not a copy) as the stop colours.</summary>
        public void Set(StopColors colors)
        {
            if (_colors != null)
                foreach (StopColor c in _colors.All)
                    c.Changed -= OnChanged;
            _colors = colors;
            foreach (StopColor c in _colors.All)
                c.Changed += OnChanged;
            OnChanged(this, EventArgs.Empty);
        }

        private void OnChanged(object sender, EventArgs e) => Changed?.Invoke(this, e);
    }
}
