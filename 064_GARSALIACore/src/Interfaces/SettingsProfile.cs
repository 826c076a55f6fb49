namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// Base of a settings profile type <typeparamref name="T"/>: keeps the id and role, copies them
    /// on <see cref="Apply"/> and writes them before the derived values.
    /// </summary>
    [Blur("SettingsProfile")]
    public abstract class SettingsProfile<T> : ISettingsProfile where T : class, ISettingsProfile
    {
        private SettingsProfileRole _profileRole;

        protected SettingsProfile(SettingsProfileRole role)
        {
            ProfileRole = role;
        }

        /// <summary>
        /// Copies values, role and id of <paramref name="other"/> through <see cref="Apply"/>.
        /// </summary>
        protected SettingsProfile(T other)
        {
            Apply(other);
        }

        protected SettingsProfile(BlurSerializer s)
        {
            Id = new Guid(s.ReadArray<byte>());
            _profileRole = (SettingsProfileRole)s.ReadInt();
        }

        public virtual void Serialize(BlurSerializer s)
        {
            s.Write(Id.ToByteArray());
            s.Write(_profileRole);
        }

        public Guid Id { get; private set; }

        /// <summary>
        /// Setting the role also sets the id: the fixed id of a factory role, a new one for None.
        /// </summary>
        public SettingsProfileRole ProfileRole
        {
            get => _profileRole;
            protected set
            {
                _profileRole = value;
                Id = value == SettingsProfileRole.None ? Guid.NewGuid() : SettingsProfiles.RoleId(value);
            }
        }

        public abstract IReadOnlyList<ISettingsProfile> FactoryDefaults { get; }

        public abstract bool IsProfileEqual(ISettingsProfile value);

        /// <summary>
        /// Takes over role and id; derived types copy their values after calling this.
        /// </summary>
        public virtual void Apply(ISettingsProfile settings)
        {
            _profileRole = settings.ProfileRole;
            Id = settings.Id;
        }

        /// <summary>
        /// A new instance of the same type with these values, as a user profile with a new id.
        /// </summary>
        public virtual ISettingsProfile CreateCopyForEdit()
        {
            var copy = (SettingsProfile<T>)Activator.CreateInstance(GetType(), true);
            copy.Apply(this);
            copy.ProfileRole = SettingsProfileRole.None;
            return copy;
        }

        public virtual void ApplyActiveProfileFromRepository(ISettingsRepository repository)
        {
            var active = repository?.GetActiveProfile<T>();
            if (active != null)
                Apply(active);
        }
    }
}
