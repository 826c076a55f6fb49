/*
 * Menu action offered only when the password guard is enabled; it opens the unprotect view model
 * with the guard and settings and returns without waiting for it.
 */
using System.Linq;
using System.Threading.Tasks;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.Localization;

namespace UI.BusinessLogic.Commands.UserActions;

/// <summary>
/// Removes password from project
/// </summary>
public class UnprotectProjectUserAction : UserAction
{
    private readonly IPasswordGuard _passGuard;
    private readonly IFunctionGuardSettings _settings;

    public UnprotectProjectUserAction(IFacade facade, IPasswordGuard passGuard, IFunctionGuardSettings settings) : base(facade)
    {
        _passGuard = passGuard;
        _settings = settings;
    }

    /// <summary>
    /// Keeps the action available in the Spc sample context as well.
    /// </summary>
    protected override bool IsSupportedInSpcSampleContext => true;

    protected override bool CanExecute()
    {
        return _passGuard.Enabled;
    }

    protected override async Task OnExecute()
    {
        var vm = new UnprotectProjectViewModel(Facade, _passGuard, _settings);
        // The view model is shown without awaiting a result, so OnExecute completes immediately.
        vm.ShowAndForget();
    }

    public override string MenuTitle => Strings.UnprotectProject;
}
