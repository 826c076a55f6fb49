/*
 * Collects a new project password twice, plus a lock-controls option, and on Apply runs
 * SetPasswordProtectionCommand with them. Password and ConfirmPassword are write-only. Each write
 * re-runs ValidatePassword, which sets _valid and StatusMessage, and then re-queries Apply's
 * CanExecute. Apply stays disabled until both entries are non-blank and identical.
 */
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System.Windows.Input;

namespace UI.BusinessLogic.ViewModels
{
    public class ProtectProjectViewModel : ViewBoss
    {
        private readonly IPasswordGuard _passGuard;
        private readonly IFunctionGuardSettings _settings;
        private bool _valid;
        private string _statusMessage;
        private string _password;
        private string _confirmPassword;
        /// <summary>
        /// Set to true in the constructor and passed on as HideToyLockControls.
        /// </summary>
        private bool _hideLockControls;
        private AsyncDelegateCommand _apply;
        /// <summary>
        /// Read once, at construction.
        /// </summary>
        public override string Title { get;} = Strings.ProtectProject;

        public ProtectProjectViewModel(IFacade facade, IPasswordGuard passGuard, IFunctionGuardSettings settings) : base(new WindowParameters(), facade: facade)
        {
            _passGuard = passGuard;
            _settings = settings;
            _hideLockControls = true;
        }

        public string StatusMessage
        {
            get => _statusMessage;
            set
            {
                if (_statusMessage?.Equals(value) == true) return;
                _statusMessage = value;
                RaisePropertyChanged(nameof(StatusMessage));
            }
        }

        public string Password
        {
            set
            {
                // Equal text returns early and skips revalidation; a null current value never
                // matches, so the value is stored.
                if (_password?.Equals(value) == true) return;
                _password = value;
                ValidatePassword();
                _apply.RaiseCanExecuteChangedOnUi<object>();
            }
        }

        public string ConfirmPassword
        {
            set
            {
                if (_confirmPassword?.Equals(value) == true) return;
                _confirmPassword = value;
                ValidatePassword();
                _apply.RaiseCanExecuteChangedOnUi<object>();
            }
        }

        public bool HideLockControls
        {
            get => _hideLockControls;
            set
            {
                if (_hideLockControls == value) return;
                _hideLockControls = value;
                RaisePropertyChanged(nameof(HideLockControls));
            }
        }

        /// <summary>
        /// Blank or whitespace entries are invalid with no message, so no mismatch is reported
        /// while one box is still empty; for example, "abc" with "" is invalid and silent, and
        /// "abc" with "abd" shows PasswordsDoNotMatch. string.Equals is ordinal, so "abc" and "ABC"
        /// also mismatch.
        /// </summary>
        private void ValidatePassword()
        {
            // Clearing the message first removes an earlier mismatch text once an entry becomes
            // blank.
            StatusMessage = null;
            if (string.IsNullOrWhiteSpace(_password) || string.IsNullOrWhiteSpace(_confirmPassword))
            {
                _valid = false; return;
            }
            if (!_password.Equals( _confirmPassword))
            {
                _valid = false;
                StatusMessage = PropertyStrings.PasswordsDoNotMatch;
                return;
            }
            _valid = true;
            StatusMessage = null;
        }

        public ICommand Apply
        {
            get { return _apply ?? (_apply = new AsyncDelegateCommand(async _ =>
                           {
                               // The command gets the _password string and a new
                               // FunctionGuardSettings carrying only the HideLockControls choice;
                               // the dialog closes after Run completes.
                               var command = new SetPasswordProtectionCommand(Facade, _passGuard, null, 
                                                   _password, _settings, new FunctionGuardSettings {HideToyLockControls = HideLockControls});
                               await command.Run();
                               ForceClose();
                           }, 
                           (_) => _valid)); 
            }
        }

        public ICommand Cancel
        {
            // Closes without changing protection.
            get { return new DelegateCommand(ForceClose); }
        }
    }
}
