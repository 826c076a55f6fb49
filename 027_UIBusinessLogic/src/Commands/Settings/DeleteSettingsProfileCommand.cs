/*
 * Deletes a named settings profile from a collection and persists the change, keeping what Undo
 * needs to add the profile back under its old name and active state.
 */
using System;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Interfaces.Settings;

namespace UI.BusinessLogic.Commands.Settings
{
    public class DeleteSettingsProfileCommand : Base.CommandBase
    {
        private readonly ISettingsProfile _toRemove;
        private string _removedName;
        private bool _wasActive;
        private readonly ICollectionNamedSettingsProfiles _profiles;

        public override Exception CanExecuteException => null;

        public DeleteSettingsProfileCommand(IFacade facade, ISettingsProfile settings, ICollectionNamedSettingsProfiles profiles) : base(facade)
        {
            _toRemove = settings.MakeCopy();
            _profiles = profiles;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            // Captured before DeleteProfile runs, while the removed profile's Id can still match
            // Active; the name DeleteProfile returns is the one Undo re-adds the profile under.
            _wasActive = _profiles.Active.Id == _toRemove.Id;
            _removedName = _profiles.DeleteProfile(_toRemove);
            _profiles.SaveChanges(Facade);
        }

        public override void Undo()
        {
            // Re-adds the copy stored at construction.
            _profiles.AddNewProfile(_toRemove, _removedName, _wasActive, false);
            _profiles.SaveChanges(Facade);
        }
        
        public override string Description
        {
            get => Strings.DeleteSettingsProfile;
            set { }
        }
    }
}
