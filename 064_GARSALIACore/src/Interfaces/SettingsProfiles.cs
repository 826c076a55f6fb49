using System;

namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// Helpers shared by all settings profiles.
    /// </summary>
    public static class SettingsProfiles
    {
        /// <summary>
        /// The fixed id of the profile that plays a role, the same in every run, so that a saved active
        /// profile id still finds its factory profile.
        /// </summary>
        public static Guid RoleId(SettingsProfileRole role) => new Guid((int)role, 0x5e77, 0x1d, 0, 0, 0, 0, 0, 0, 0, 0);
    }
}
