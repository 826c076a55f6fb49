/*
 * Pairs a settings profile with an editable display name, an active flag and an equality flag.
 * Each setter raises a property-changed notification, even when the value is unchanged, so bound
 * views update. ToString returns the name, so lists show the name and not the type.
 */
using System.Windows.Input;
using GARSALIA.Core.Interfaces;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.SettingsProfiles
{
    /// <summary>
    /// A settings profile with its display name, as listed by the profile managers.
    /// </summary>
    public class NamedSettingsProfile : GarsaliaLightVmBase, INamedSettingsProfile
    {
        private string _name;
        private bool _isActive;
        private bool _isEqualToManagedObject;

        /// <summary>
        /// The make-active command is optional and stays null when omitted. The name and flag are
        /// written straight to the fields, so construction raises no notification.
        /// </summary>
        public NamedSettingsProfile(string name, ISettingsProfile profile, bool isActive, ICommand makeActiveProfile = null)
        {
            _name = name;
            Profile = profile;
            _isActive = isActive;
            MakeActiveProfile = makeActiveProfile;
        }

        public ISettingsProfile Profile { get; }

        public ICommand MakeActiveProfile { get; }

        public string Name
        {
            get => _name;
            set { _name = value; RaisePropertyChanged(); }
        }

        public bool IsActive
        {
            get => _isActive;
            set { _isActive = value; RaisePropertyChanged(); }
        }

        public bool IsEqualToManagedObject
        {
            get => _isEqualToManagedObject;
            set { _isEqualToManagedObject = value; RaisePropertyChanged(); }
        }

        public override string ToString() => Name;
    }
}
