namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// A named set of settings values that can be saved, copied, compared and applied to others.
    /// </summary>
    public interface ISettingsProfile : IBlurSerializable
    {
        /// <summary>
        /// Identifies the profile; factory profiles have the fixed id of their role.
        /// </summary>
        Guid Id { get; }

        SettingsProfileRole ProfileRole { get; }

        /// <summary>
        /// The factory profiles of this settings type; the first one is the default.
        /// </summary>
        IReadOnlyList<ISettingsProfile> FactoryDefaults { get; }

        /// <summary>
        /// A copy with the same values that is a user profile with its own id.
        /// </summary>
        ISettingsProfile CreateCopyForEdit();

        /// <summary>
        /// Takes over the values of <paramref name="settings"/>.
        /// </summary>
        void Apply(ISettingsProfile settings);

        /// <summary>
        /// True when <paramref name="value"/> holds the same settings values; id and role do not count.
        /// </summary>
        bool IsProfileEqual(ISettingsProfile value);

        /// <summary>
        /// Applies the repository's active profile of this settings type.
        /// </summary>
        void ApplyActiveProfileFromRepository(ISettingsRepository repository);
    }
}
