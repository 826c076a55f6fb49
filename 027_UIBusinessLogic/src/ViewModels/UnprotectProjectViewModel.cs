using System.Windows.Input;
using GARSALIA.Data;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels;

/// <summary>
/// View model for a dialog that allows the password to be removed from the <see cref="IProject"/>,
/// so that any editing restricted by the password can be undone.
/// </summary>
public class UnprotectProjectViewModel : ViewBoss
{
    private readonly IPasswordGuard _passGuard;
    private readonly IFunctionGuardSettings _settings;
    private bool _validCurrent;
    private string _currentPassword;
    private AsyncDelegateCommand _remove;
    public override string Title { get; } = Strings.UnprotectProject;

    public UnprotectProjectViewModel(IFacade facade, IPasswordGuard passGuard, IFunctionGuardSettings settings) : base(new WindowParameters(null, true, null, true, true), null, true, true, true, true, facade)
    {
        _passGuard = passGuard;
        _settings = settings;
    }

    #region public properties

    /// <summary>
    /// The current password protecting the project. Used to validate that a password is
    /// correct before removing it from the project.
    /// </summary>
    public string CurrentPassword
    {
        set
        {
            // Prevent running validation twice when opening window
            if (_currentPassword?.Equals(value) ?? false)
            {
                return;
            }

            _currentPassword = value;
            ValidatePassword();
            // The remove command reads _validCurrent in its can-execute check, so it has to be
            // re-queried after every validation.
            _remove.RaiseCanExecuteChangedOnUi();
        }
    }

    #endregion

    #region private methods

    private void ValidatePassword()
    {
        // The result is cached in _validCurrent so the command's can-execute check does not call
        // the password guard again each time.
        if (!_passGuard.IsPasswordCorrect(_currentPassword))
        {
            _validCurrent = false;
        }
        else
        {
            _validCurrent = true;
        }
    }

    #endregion

    #region commands

    /// <summary>
    /// Attempts to remove the password, by calling <see cref="SetPasswordProtectionCommand"/>
    /// </summary>
    public ICommand RemovePassword =>
        _remove ??= new AsyncDelegateCommand(async _ =>
        {
            // Passing null as the new password is what removes the protection; the current
            // password is passed so the command can act on it.
            var c = new SetPasswordProtectionCommand(Facade, _passGuard, _currentPassword, null, _settings, null);
            await c.Run();
            // The dialog closes only after the command finishes; if Run throws, the window stays
            // open.
            ForceClose();
        }, _ => _validCurrent);

    /// <summary>
    /// Command to close the form without changing the <see cref="IProject"/>
    /// </summary>
    public ICommand Cancel => new DelegateCommand(ForceClose);

    #endregion
}
