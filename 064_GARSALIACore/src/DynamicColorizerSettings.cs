/*
 * Holds a colour-map profile made of two sub-settings objects and turns their change notifications
 * into one Changed event of its own. Each property setter unhooks the old object, hooks the new
 * one and raises Changed at once. So replacing either part, or a change inside it, reaches the
 * same subscribers. Serialization writes the base state, then the colour part, then the value
 * part, and the reading constructor reads them back in that order. Equality compares serialized
 * content, and Apply installs copies rather than the other profile's own objects.
 */
using System.IO;
using GARSALIA.Core.Interfaces;

namespace GARSALIA.Core
{
    /// <summary>
    /// Settings profile of a dynamic colour map: its colours and style, and where its stops are placed.
    /// </summary>
    [Blur("DynamicColorizerSettings")]
    public class DynamicColorizerSettings : SettingsProfile<DynamicColorizerSettings>
    {
        private StopColorSettings _stopColorSettings;
        private StopValueSettings _stopValueSettings;

        public DynamicColorizerSettings()
            : this(StopColorSettingsFactory.DefaultStopColorSettings[ColorizerStyleType.TolerancedContinuous].MakeCopy(), new StopValueSettings())
        {
        }

        public DynamicColorizerSettings(StopColorSettings stopColorSettings, StopValueSettings stopValueSettings, SettingsProfileRole role = SettingsProfileRole.None)
            : base(role)
        {
            StopColorSettings = stopColorSettings;
            StopValueSettings = stopValueSettings;
        }

        protected DynamicColorizerSettings(BlurSerializer s) : base(s)
        {
            StopColorSettings = (StopColorSettings)s.ReadObject();
            StopValueSettings = (StopValueSettings)s.ReadObject();
        }

        /// <summary>
        /// Must write in the same order the reading constructor reads: base state, colour settings,
        /// value settings.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_stopColorSettings);
            s.Write(_stopValueSettings);
        }

        /// <summary>Raised when the colour or value settings are replaced or change.</summary>
        public event EventHandler Changed;

        /// <summary>
        /// The new value must not be null, because the setter subscribes to its Changed event;
        /// Changed is raised even when the same object is set again.
        /// </summary>
        public StopColorSettings StopColorSettings
        {
            get => _stopColorSettings;
            set
            {
                if (_stopColorSettings != null)
                    _stopColorSettings.Changed -= OnChanged;
                _stopColorSettings = value;
                _stopColorSettings.Changed += OnChanged;
                OnChanged(this, EventArgs.Empty);
            }
        }

        public StopValueSettings StopValueSettings
        {
            get => _stopValueSettings;
            private set
            {
                if (_stopValueSettings != null)
                    _stopValueSettings.Changed -= OnChanged;
                _stopValueSettings = value;
                _stopValueSettings.Changed += OnChanged;
                OnChanged(this, EventArgs.Empty);
            }
        }

        public override IReadOnlyList<ISettingsProfile> FactoryDefaults =>
            new[] { new DynamicColorizerSettings(StopColorSettingsFactory.DefaultStopColorSettings[ColorizerStyleType.TolerancedContinuous].MakeCopy(), new StopValueSettings(), SettingsProfileRole.FactoryDefaults) };

        public override bool IsProfileEqual(ISettingsProfile value) =>
            value is DynamicColorizerSettings other && SameContent(_stopColorSettings, other._stopColorSettings) && SameContent(_stopValueSettings, other._stopValueSettings);

        /// <summary>Takes copies of the other profile's colour and value settings.</summary>
        public override void Apply(ISettingsProfile settings)
        {
            // Each of the two assignments below raises Changed, so one Apply from a matching
            // profile raises it at least twice.
            base.Apply(settings);
            if (settings is DynamicColorizerSettings other)
            {
                StopColorSettings = other.StopColorSettings.MakeCopy();
                StopValueSettings = other.StopValueSettings.MakeCopy();
            }
        }

        /// <summary>True when both serialize to the same bytes.</summary>
        internal static bool SameContent(IBlurSerializable a, IBlurSerializable b)
        {
            // Two nulls count as equal and one null as different. Otherwise both objects are
            // written to separate buffers and compared byte for byte, so distinct objects with
            // equal content still match.
            if (a == null || b == null)
                return a == b;
            using var sa = new MemoryStream();
            using var sb = new MemoryStream();
            BlurSerializer.Serialize(sa, a);
            BlurSerializer.Serialize(sb, b);
            return sa.ToArray().AsSpan().SequenceEqual(sb.ToArray());
        }

        private void OnChanged(object sender, EventArgs e) => Changed?.Invoke(this, e);
    }
}
