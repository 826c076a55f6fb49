/*
 * Makes the profile with a given Id the active one in a collection and saves it; Undo reactivates
 * the previously active profile by its Id.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Settings
{
    public class SetSettingsProfileActiveCommand : CommandBase
    {
        private readonly Guid _newActiveProfile;
        private Guid _oldActiveProfile;
        private readonly ICollectionNamedSettingsProfiles _profiles;

        public override Exception CanExecuteException => null;

        public SetSettingsProfileActiveCommand(IFacade facade, Guid newDef, ICollectionNamedSettingsProfiles profiles) : base(facade) 
        {
            _newActiveProfile = newDef;
            _profiles = profiles;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            // Selecting the already active profile does nothing and sets CanUndo to false, so no
            // previous Id is recorded.
            if (_profiles.Active.Id == _newActiveProfile)
            {
                CanUndo = false;
                return;
            }

            // Recorded before MakeActive so Undo knows which profile to restore.
            _oldActiveProfile = _profiles.Active.Id;
            _profiles.MakeActive(_newActiveProfile);
            _profiles.SaveChanges(Facade);
        }

        public override void Undo()
        {
            _profiles.MakeActive(_oldActiveProfile);
            _profiles.SaveChanges(Facade);
        }

        public override string Description
        {
            get => CommandStrings.SetActiveProfile;
            set { }
        }
    }
}
