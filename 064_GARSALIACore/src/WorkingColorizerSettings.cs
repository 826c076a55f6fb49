/*
 * Holds a colour map's settings profile: the choice between dynamic and fixed stops plus the
 * settings for both kinds, serialized in that order after the base profile. Changed fires when the
 * creation method is set to a new value and whenever either child settings object raises Changed,
 * since the private setters subscribe to them. Apply copies another profile, or converts a
 * DynamicColorizerSettings or Colorizer into one first, and then raises Changed once. The nested
 * DeserializationHelper reads whatever object an older file stored and turns it into a
 * WorkingColorizerSettings, or null.
 */
using GARSALIA.Core.Interfaces;

namespace GARSALIA.Core
{
    /// <summary>
    /// Settings profile of a colour map: whether its stops are dynamic or fixed, and the settings of both kinds.
    /// </summary>
    [Blur("WorkingColorizerSettings")]
    public class WorkingColorizerSettings : SettingsProfile<WorkingColorizerSettings>
    {
        /// <summary>
        /// Written directly in Apply so that Changed is raised only once there.
        /// </summary>
        private StopCreationMethod _creationMethod;
        private DynamicColorizerSettings _dynamicColorizerSettings;
        private FixedColorizerSettings _fixedColorizerSettings;

        /// <summary>
        /// Default profile: dynamic stops, new default settings of both kinds, role None.
        /// </summary>
        public WorkingColorizerSettings()
            : this(StopCreationMethod.Dynamic, new DynamicColorizerSettings(), new FixedColorizerSettings(), SettingsProfileRole.None)
        {
        }

        public WorkingColorizerSettings(StopCreationMethod creationMethod, DynamicColorizerSettings dynamicColorizerSettings,
            FixedColorizerSettings fixedColorizerSettings, SettingsProfileRole role) : base(role)
        {
            _creationMethod = creationMethod;
            // Assigned through the properties so the setters subscribe to the children's Changed
            // events; a null argument would throw in the setter.
            DynamicColorizerSettings = dynamicColorizerSettings;
            FixedColorizerSettings = fixedColorizerSettings;
        }

        /// <summary>
        /// Must read in the same order Serialize writes: base, creation method, dynamic settings,
        /// fixed settings.
        /// </summary>
        protected WorkingColorizerSettings(BlurSerializer s) : base(s)
        {
            _creationMethod = s.Read<StopCreationMethod>();
            DynamicColorizerSettings = (DynamicColorizerSettings)s.ReadObject();
            FixedColorizerSettings = (FixedColorizerSettings)s.ReadObject();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(_creationMethod);
            s.Write(_dynamicColorizerSettings);
            s.Write(_fixedColorizerSettings);
        }

        /// <summary>Raised when the creation method or any of the settings changes.</summary>
        public event EventHandler Changed;

        public StopCreationMethod CreationMethod
        {
            get => _creationMethod;
            set
            {
                // Setting the same method again raises nothing.
                if (_creationMethod == value) return;
                _creationMethod = value;
                OnChanged(this, EventArgs.Empty);
            }
        }

        public DynamicColorizerSettings DynamicColorizerSettings
        {
            get => _dynamicColorizerSettings;
            private set
            {
                // Detaches from the old object first so its later changes no longer raise this
                // profile's Changed.
                if (_dynamicColorizerSettings != null)
                    _dynamicColorizerSettings.Changed -= OnChanged;
                _dynamicColorizerSettings = value;
                _dynamicColorizerSettings.Changed += OnChanged;
            }
        }

        public FixedColorizerSettings FixedColorizerSettings
        {
            get => _fixedColorizerSettings;
            private set
            {
                if (_fixedColorizerSettings != null)
                    _fixedColorizerSettings.Changed -= OnChanged;
                _fixedColorizerSettings = value;
                _fixedColorizerSettings.Changed += OnChanged;
            }
        }

        /// <summary>Dynamic stops with the given settings (not copied) and default fixed stops.</summary>
        public static WorkingColorizerSettings CreateUsingDynamicSettings(DynamicColorizerSettings settings) =>
            new WorkingColorizerSettings(StopCreationMethod.Dynamic, settings, new FixedColorizerSettings(), SettingsProfileRole.None);

        /// <summary>
        /// Builds a fresh single-item list on each access: dynamic stops with the dynamic settings'
        /// first factory default, role FactoryDefaults.
        /// </summary>
        public override IReadOnlyList<ISettingsProfile> FactoryDefaults =>
            new[] { new WorkingColorizerSettings(StopCreationMethod.Dynamic, (DynamicColorizerSettings)new DynamicColorizerSettings().FactoryDefaults[0], new FixedColorizerSettings(), SettingsProfileRole.FactoryDefaults) };

        /// <summary>
        /// Equal only when the other profile is a WorkingColorizerSettings with the same method and
        /// equal dynamic and fixed settings.
        /// </summary>
        public override bool IsProfileEqual(ISettingsProfile value) =>
            value is WorkingColorizerSettings other && _creationMethod == other._creationMethod
            && _dynamicColorizerSettings.IsProfileEqual(other._dynamicColorizerSettings)
            && DynamicColorizerSettings.SameContent(_fixedColorizerSettings, other._fixedColorizerSettings);

        /// <summary>Takes the creation method and copies of the settings of the other profile (or of converted older settings).</summary>
        public override void Apply(ISettingsProfile settings)
        {
            // Base state is applied even when the argument is of a kind this method ignores.
            base.Apply(settings);
            // Any other argument type gives null, and the method returns after the base apply.
            WorkingColorizerSettings other = settings switch
            {
                WorkingColorizerSettings w => w,
                DynamicColorizerSettings d => CreateUsingDynamicSettings(d),
                Colorizer c => CreateUsingDynamicSettings(ColorizerStyleToColorizerSettingsConverter.Convert(c)),
                _ => null
            };
            if (other == null)
                return;
            // Dynamic settings are applied into the existing object, keeping its subscription; the
            // fixed settings are replaced by a copy, so the two profiles share no child object.
            _dynamicColorizerSettings.Apply(other._dynamicColorizerSettings);
            FixedColorizerSettings = other._fixedColorizerSettings.MakeCopy();
            _creationMethod = other._creationMethod;
            // Changed is raised here even if nothing differed; any Changed raised by the dynamic
            // settings' Apply is forwarded as well.
            OnChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Re-raised with this profile as the sender, whichever child raised it.
        /// </summary>
        private void OnChanged(object sender, EventArgs e) => Changed?.Invoke(this, e);

        /// <summary>
        /// Reads colour settings saved by older versions and gives them as working colour settings; null when nothing was saved.
        /// </summary>
        public sealed class DeserializationHelper
        {
            private readonly Func<object, WorkingColorizerSettings> _convert;

            /// <summary>
            /// Private, so the three static instances are the only converters.
            /// </summary>
            private DeserializationHelper(Func<object, WorkingColorizerSettings> convert)
            {
                _convert = convert;
            }

            /// <summary>For files that saved a <see cref="Colorizer"/>.</summary>
            public static readonly DeserializationHelper ConvertFromLegacyColorizaterSettings =
                new DeserializationHelper(o => o is Colorizer c ? CreateUsingDynamicSettings(ColorizerStyleToColorizerSettingsConverter.Convert(c)) : null);

            /// <summary>For files that saved <see cref="Core.DynamicColorizerSettings"/>.</summary>
            public static readonly DeserializationHelper ConvertFromDynamicColorizerSettings =
                new DeserializationHelper(o => o is DynamicColorizerSettings d ? CreateUsingDynamicSettings(d) : null);

            /// <summary>For files that saved <see cref="WorkingColorizerSettings"/>.</summary>
            public static readonly DeserializationHelper ConvertFromWorkingColorizerSettings =
                new DeserializationHelper(o => o as WorkingColorizerSettings);

            /// <summary>
            /// Reads exactly one object; if it is not the type this instance expects, the result is
            /// null.
            /// </summary>
            public WorkingColorizerSettings Deserialize(BlurSerializer s) => _convert(s.ReadObject());
        }
    }
}
