/*
 * Asks the user for a password and closes the dialog once IPasswordGuard accepts it. Each change
 * to Password runs the guard, updates StatusMessage and re-queries Apply's CanExecute, so Apply is
 * enabled only while the current text validates. Apply checks the password once more before
 * closing.
 */
using Prism.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;
using System.Windows.Input;

namespace UI.BusinessLogic.ViewModels
{
    public class PasswordAuthenticateViewModel : ViewBoss
    {
        private readonly IPasswordGuard _passGuard;
        private string _statusMessage;
        private string _password;
        private bool _isPasswordValid;
        private DelegateCommand _apply;

        public override string Title => PropertyStrings.EnterPassword;

        public PasswordAuthenticateViewModel(IFacade facade, IPasswordGuard passGuard) : base(new WindowParameters(), facade: facade)
        {
            _passGuard = passGuard;
        }

        public string StatusMessage
        {
            get => _statusMessage;
            set
            {
                // Equal text returns without notifying; when the current message is null the
                // comparison is never true, so the new value is always stored.
                if (_statusMessage?.Equals(value) == true) return;
                _statusMessage = value;
                RaisePropertyChanged(nameof(StatusMessage));
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                if (_password?.Equals(value) == true) return;
                _password = value;
                // Validation runs before CanExecuteChanged is raised, so the button reads the
                // updated _isPasswordValid.
                ValidatePassword();
                _apply.RaiseCanExecuteChangedOnUi();
            }
        }

        public ICommand Apply
        {
            // Built once; executing it validates again and does nothing if the guard rejects the
            // password.
            get { return _apply ?? (_apply = new DelegateCommand(
                                      () =>
                                      {
                                          var passwordCheck = _passGuard.Validate(_password);
                                          if (passwordCheck)
                                          {
                                              ForceClose();
                                          }
                                      },
                                      () => _isPasswordValid)); }
        }

        private void ValidatePassword()
        {
            // A password the guard accepts clears the message; any other text shows
            // IncorrectPassword and disables Apply.
            if (_passGuard.Validate(_password))
            {
                StatusMessage = null;
                _isPasswordValid = true;
                return;
            }
            StatusMessage = PropertyStrings.IncorrectPassword;
            _isPasswordValid = false;
        }

        public ICommand Cancel
        {
            // Closes without validating.
            get { return new DelegateCommand(ForceClose); }
        }
    }
}
