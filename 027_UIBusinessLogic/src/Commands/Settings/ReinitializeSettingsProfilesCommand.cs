/*
 * Resets a profile collection to factory defaults, persists it and shows a toast naming the given
 * header. Do records the collection's profile details first, and Undo adds each recorded profile
 * back with its name and active flag before saving again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core.Interfaces;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Interfaces;

namespace UI.BusinessLogic.Commands.Settings
{

    /// <summary>
    /// undoing this command re-adds everything with the same guids aka can provide consistency in settings configurations
    /// </summary>
    public class ReinitializeSettingsProfilesCommand : CommandBase
    {
        private readonly ICollectionNamedSettingsProfiles _profile;
        private readonly string _profileHeader;
        private List<(string Name, ISettingsProfile Settings, bool IsActive)> _oldState;

        public override Exception CanExecuteException => null;

        public ReinitializeSettingsProfilesCommand(IFacade facade, ICollectionNamedSettingsProfiles profile, string profileHeader) : base(facade)
        {
            _profile = profile;
            _profileHeader = profileHeader;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            // Must be read before RestoreFactoryDefaults, since Undo rebuilds solely from this
            // list.
            _oldState = _profile.AvailableProfileDetails;
            _profile.RestoreFactoryDefaults();
            _profile.SaveChanges(Facade);

            // _profileHeader only fills the toast text; it plays no part in the reset.
            BusinessLogic.ViewModels.Toasts.ShowToastPayload showToast = new BusinessLogic.ViewModels.Toasts.ShowToastPayload(string.Format(Strings._0__RestoredToFactoryDefaults, _profileHeader), ToastSeverity.Notice);

            ViewModels.Base.GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(showToast);
        }

        public override void Undo()
        {
            // Profiles are re-added one by one, and the collection is saved once after the loop.
            foreach (var stuff in _oldState)
            {
                _profile.AddNewProfile(stuff.Settings, stuff.Name, stuff.IsActive);
            }

            _profile.SaveChanges(Facade);
        }

        public override string Description
        {
            get => Strings.ReinitializeProfiles;
            set { }
        }
    }
}
