/*
 * Sets one named property or field on a settings profile, or on an object nested inside it, and
 * saves the profile and its collection. Undo sets the earlier value the same way.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Settings
{
    public class ModifySettingsProfileValueCommand : CommandBase
    {
        private readonly object _newValue;
        private readonly object _oldValue;
        private readonly IPropFieldEx _property;
        private readonly ICollectionNamedSettingsProfiles _collection;
        private readonly INamedSettingsProfile _profile;
        private readonly object _objectWithSettings;

        public override Exception CanExecuteException => null;

        public ModifySettingsProfileValueCommand(IFacade facade, string propertyName, object newValue, INamedSettingsProfile namedProfile, 
            ICollectionNamedSettingsProfiles profileCollection, object nestedSettingsProperty = null) : base(facade)
        {
            _newValue = newValue;
            _profile = namedProfile;
            _collection = profileCollection;
            // Without a nested object, the profile's own Profile is the target; either way the
            // save below is done on _profile.Profile.
            _objectWithSettings = nestedSettingsProperty ?? _profile.Profile;
            _property = _objectWithSettings.GetPropOrField(propertyName);
            // The old value is read here at construction, not in Do, so Undo restores what the
            // property held when the command was built.
            _oldValue = _property.GetValue(_objectWithSettings);
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            ApplyValueToSettings(_newValue);
        }

        public override void Undo()
        {
            ApplyValueToSettings(_oldValue);
        }

        private void ApplyValueToSettings(object value)
        {
            _property.SetValue(_objectWithSettings, value, true);
            // The owning profile is saved before the collection, even when the changed member
            // belongs to a nested object.
            _collection.SaveChangesToProfile(_profile.Profile);
            _collection.SaveChanges(Facade);
        }

        public override string Description
        {
            get => CommandStrings.ModifySettingsProfileValue;
            set { }
        }
    }
}
