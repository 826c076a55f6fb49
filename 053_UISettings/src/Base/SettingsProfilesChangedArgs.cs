/*
 * Event data for a settings-profile change: the newly active profile id, a repository-changed
 * flag, and the id of a profile whose values changed.
 */
using System;
using UI.Interfaces.Settings;

namespace UI.Settings.Base
{
    public class SettingsProfilesChangedArgs : EventArgs, ISettingsProfilesChangedArgs
    {
        public Guid? NewActive { get; set; }
        public bool RepositoryChanged { get; set; }
        public Guid? ProfileValuesChanged { get; set; }
    }
}
