/*
 * Adds a settings profile to a named-profile collection under a given name, optionally makes it
 * the active one, and saves the collection. Undo reactivates the profile that was active before,
 * deletes the added profile and saves again. Do must run before Undo, because Undo uses the
 * profile and the previous active id that Do records.
 */
using System.Threading;

using GARSALIA.Core.Interfaces;

using UI.BusinessLogic.Base;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;
using System;

using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Interfaces.Dialogs;
using UI.Interfaces.Reports;

namespace UI.BusinessLogic.Commands.Settings
{
    public class AddNewSettingsProfileCommand : CommandBase
    {
        private readonly string                _newName;
        private readonly bool                  _setActive;
        /// <summary>
        /// Set only when _setActive is true. Otherwise it keeps its default value, and Undo does
        /// not read it.
        /// </summary>
        private          Guid                  _oldActiveProfile;
        private readonly ICollectionNamedSettingsProfiles  _profiles;

        public override Exception CanExecuteException => null;
        public ISettingsProfile   NewSettingsProfile { get; private set; }


        public AddNewSettingsProfileCommand(IFacade facade,
                                            ISettingsProfile settings,
                                            string           name,
                                            ICollectionNamedSettingsProfiles  profiles,
                                            bool setActive) : base(facade)
        {
            NewSettingsProfile = settings;
            _newName           = name;

            _profiles  = profiles;
            _setActive = setActive;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (_setActive)
            {
                _oldActiveProfile = _profiles.Active.Id;
            }

            // A null result is reported as the name being already in use. On success, the returned
            // profile is stored in NewSettingsProfile, so Undo deletes that returned profile
            // rather than the settings object passed to the constructor.
            var newProfile = _profiles.AddNewProfile(NewSettingsProfile, _newName, _setActive, /*forceInt*/true);
            if (newProfile != null)
            {
                NewSettingsProfile = newProfile;

                _profiles.SaveChanges(Facade);
            }
            else
            {
                // CanUndo is cleared before throwing, so a failed add is never offered for undo.
                CanUndo = false;
                throw new CommandFailureException(string.Format(Strings.The_name___0___is_already_in_use_, _newName));
            }
        }

        public override void Undo()
        {
            // The previous profile is reactivated only when Do changed the active profile.
            if (_setActive)
            {
                _profiles.MakeActive(_oldActiveProfile);
            }

            _profiles.DeleteProfile(NewSettingsProfile, "");
            _profiles.SaveChanges(Facade);
        }

        public override string Description
        {
            get => CommandStrings.AddCurrentSettingsAsNewProfile;
            set
            {
            }
        }
    }
}
