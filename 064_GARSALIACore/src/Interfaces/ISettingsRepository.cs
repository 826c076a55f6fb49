namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// Holds the settings shared by a building, one active profile per settings type.
    /// </summary>
    public interface ISettingsRepository
    {
        /// <summary>
        /// The stored profile of type <typeparamref name="TSettings"/>, created on first use.
        /// </summary>
        TSettings GetActiveProfile<TSettings>() where TSettings : class, ISettingsProfile;
    }
}
