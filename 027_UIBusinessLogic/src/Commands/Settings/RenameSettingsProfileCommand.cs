/*
 * Renames a named settings profile inside its collection as an undoable command, saving the
 * collection and refreshing one refreshable after each change. The collection decides whether the
 * new name is accepted, and Do throws when it is not.
 */
using System;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Settings
{
    public class RenameSettingsProfileCommand : CommandBase
    {
        private readonly IRefreshable _toRefresh;
        private readonly INamedSettingsProfile _profile;
        private readonly ICollectionNamedSettingsProfiles _profiles;
        private readonly string _newName;
        private string _oldName;

        public override Exception CanExecuteException => null;

        public RenameSettingsProfileCommand(IFacade facade, INamedSettingsProfile profile, string newName, ICollectionNamedSettingsProfiles profiles, IRefreshable toRefresh) : base(facade)
        {
            _profile = profile;
            _profiles = profiles;
            _newName = newName;
            _toRefresh = toRefresh;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            // RenameProfile returns false when the name is taken; the old name is recorded only on
            // success, and the wrapper's Name is then updated to match the collection.
            if (_profiles.RenameProfile(_profile.Profile, _newName))
            {
                _oldName = _profile.Name;
                _profile.Name = _newName;
            }
            else
            {
                throw new CommandFailureException(string.Format(Strings.The_name___0___is_already_in_use_, _newName));
            }

            _profiles.SaveChanges(Facade);
            _toRefresh.ProcessorRefresh();
        }

        public override void Undo()
        {
            // Renames back to the name saved by Do, then updates the wrapper, saves and refreshes
            // in the same order as Do.
            _profiles.RenameProfile(_profile.Profile, _oldName);
            _profile.Name = _oldName;
            _profiles.SaveChanges(Facade);
            _toRefresh.ProcessorRefresh();
        }

        public override string Description
        {
            get => CommandStrings.RenameSettingsProfile;
            set { }
        }
    }
}
