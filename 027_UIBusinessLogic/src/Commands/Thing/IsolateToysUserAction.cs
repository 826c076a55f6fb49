using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class IsolateToysUserAction : UserAction
    {
        public IsolateToysUserAction(IFacade facade) : base(facade)
        {
        
        }

        /// <summary>
        /// Uses the same static check the command repeats in Do, applied to the view models of the
        /// context cubbies.
        /// </summary>
        protected override bool CanExecute() 
            => IsolateToysCommand.CanExecute(Facade, ContextCubbyViewModels);

        protected override async Task OnExecute()
        {
            var isolateToysCommand = new IsolateToysCommand(Facade, ContextCubbies);
            await isolateToysCommand.Run();
        }

        protected override bool IsSupportedInInspireViewer => true;

        protected override bool IsSupportedInSpcSampleContext => true;

        public override string MenuTitle => CommandStrings.Isolate;

        public override int Priority => 221;

        public override string InputGestureText => "Shift+I";
    }
}
