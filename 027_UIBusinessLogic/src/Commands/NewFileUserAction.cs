/*
 * Menu action that starts a new file. When constructed with promptForChanges it first asks about
 * unsaved changes and stops if the user declines.
 */
using System.Threading.Tasks;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class NewFileUserAction : UserAction
    {
        private readonly bool _promptForChanges;
        public NewFileUserAction(IFacade facade, bool promptForChanges) : base(facade)
        {
            _promptForChanges = promptForChanges;
        }

        protected override async Task OnExecute()
        {
            if (_promptForChanges)
            {
                bool carryOn = await Helpers.UnsavedChangesHelper.ShowDialog(Facade);
                if (!carryOn)
                {
                    return;
                }
            }
            // The new file is created through the runner, not through the current facade.
            await FacadelessRunner.RunNewFile();
        }

        public override string MenuTitle => CommandStrings.New_File;
        protected override bool IsSupportedInSpcSampleContext => true;
    }

}
