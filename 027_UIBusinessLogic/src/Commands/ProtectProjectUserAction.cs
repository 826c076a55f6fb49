/*
 * Menu action that opens the project-protection dialog. It is available only while the password
 * guard is not enabled, and on execution it builds a ProtectProjectViewModel from the facade, the
 * guard and the settings, then shows it without waiting for a result.
 */
using System.Threading.Tasks;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ProtectProjectUserAction : UserAction
    {
        private readonly IPasswordGuard _passGuard;
        private readonly IFunctionGuardSettings _settings;

        public ProtectProjectUserAction(IFacade facade, IPasswordGuard passGuard, IFunctionGuardSettings settings)
            : base(facade)
        {
            _passGuard = passGuard;
            _settings = settings;
        }

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override bool CanExecute() => !_passGuard.Enabled;

        protected override async Task OnExecute()
        {
            new ProtectProjectViewModel(Facade, _passGuard, _settings).ShowAndForget();
        }

        public override string MenuTitle => Strings.ProtectProject;
    }
}
