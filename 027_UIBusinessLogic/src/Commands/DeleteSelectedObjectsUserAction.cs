/*
 * Menu action bound to the Delete key that removes the current context cubbies. It starts a
 * DeleteCommand in default mode, and only when something is selected, no prompting is in progress
 * and no selected toy is locked.
 */
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class DeleteSelectedObjectsUserAction : UserAction, IMenuUserAction
    {
        public DeleteSelectedObjectsUserAction(IFacade facade) : base(facade)
        {

        }

        protected override bool CanExecute()
        {
            var selection = ContextCubbies;
            if (!selection.Any())
            {
                return false;
            }

            if (Facade.PromptingManager.PromptingActive)
            {
                return false;
            }

            // A cubby without a toy counts as unlocked, because the null-conditional result is
            // compared with true.
            if (selection.Any(c => c.GetToy()?.Locked == true))
            {
                return false;
            }

            return true;
        }

        protected override async Task OnExecute()
        {
            // Uses the default deletion mode, so holders are removed only when their first cubby
            // is deleted.
            DeleteCommand delCmd = new DeleteCommand(Facade, ContextCubbies);
            await delCmd.Run();
        }

        public override string MenuTitle => Strings.Delete;
        public override string InputGestureText => CommandStrings.Key_Delete;
        public override int Priority => 140;
        protected override bool IsSupportedInSpcSampleContext => true;
    }
}
