/*
 * Undoable command that changes a password guard's key and its function settings in one step. The
 * constructor copies the live settings so Undo can restore them; Do applies the new key and
 * settings, and Undo applies the original ones, both through InnerLogic, which then publishes
 * whether a non-blank key is now set.
 */
using System;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SetPasswordProtectionCommand : CommandBase
    {
        private readonly IPasswordGuard _guardObject;
        private readonly IFunctionGuardSettings _settingsObject;
        private readonly IFunctionGuardSettings _currentSettings;
        private readonly IFunctionGuardSettings _newSettings;
        private readonly string _originalKey;
        private readonly string _newKey;

        public override Exception CanExecuteException => null;

        public SetPasswordProtectionCommand(IFacade facade, IPasswordGuard guardObject, string currentKey, string newKey, IFunctionGuardSettings settingsObject, IFunctionGuardSettings newSettings)
            : base(facade)
        {
            _guardObject = guardObject;
            _originalKey = currentKey;
            _newKey = newKey;
            _settingsObject = settingsObject;
            // The copy is made at construction, so later edits to the live object do not change
            // what Undo restores.
            _currentSettings = new FunctionGuardSettings(_settingsObject);
            _newSettings = newSettings;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            InnerLogic(_newKey, _newSettings);
        }

        public override void Undo()
        {
            InnerLogic(_originalKey, _currentSettings);
        }

        private void InnerLogic(string key, IFunctionGuardSettings settings)
        {
            _guardObject.SetPassword(key);
            // Null settings reset the live object through InitializeSettings instead of applying
            // values.
            if (settings == null) { _settingsObject.InitializeSettings(); }
            else { _settingsObject.Apply(settings); }
            // A null, empty or whitespace key publishes false, meaning unprotected.
            GarsaliaLightVmBase.Aggregator.GetEvent<OnPasswordProtectionChanged>().Publish(!string.IsNullOrWhiteSpace(key));
        }

        public override string Description
        {
            // Only a null new key reads as unprotect; an empty string still reads as protect.
            get { return _newKey == null ? Strings.UnprotectProject : Strings.ProtectProject; }
            set { }
        }
    }
}
