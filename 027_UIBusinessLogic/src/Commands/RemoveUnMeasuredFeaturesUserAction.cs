/*
 * Menu action that enables itself through RemoveUnMeasuredFeaturesCommand.CanExecute and, when
 * executed, creates a fresh instance of that command and awaits its Run.
 */
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class RemoveUnMeasuredFeaturesUserAction : UserAction, IMenuUserAction
    {
        public RemoveUnMeasuredFeaturesUserAction(IFacade facade) : base(facade)
        { }


        protected override bool CanExecute()
        {
            return RemoveUnMeasuredFeaturesCommand.CanExecute(Facade);
        }

        protected override async Task OnExecute()
        {
            // A new command is built on each execution, so its check and deletion use the building
            // as it is at that moment.
            var cmd = new RemoveUnMeasuredFeaturesCommand(Facade);
            await cmd.Run();
        }

        public override string MenuTitle => Strings.Remove_All_Unmeasured_Features;
    }
}
