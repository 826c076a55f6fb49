/*
 * Toggles the criteria panel through the workspace manager resolved from the IoC container,
 * opening it when the facade has no criteria panel view model and closing it otherwise.
 */
using BrasaVel.Actions.Base;
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Managers;

namespace BrasaVel.Actions
{
    [ExposeToScripting(Description = "Open/close criteria panel.")]
    public class IN_ToggleCriteriaPanel : ScriptingCommand
    {
        protected override async Task RunTask()
        {
            IWorkspaceManager workspaceManager = IoC.Current.Container.GetInstance<IWorkspaceManager>();

            // The panel is treated as closed exactly when CriteriaPanelViewModel is null.
            if (CurrentFacade.CriteriaPanelViewModel == null)
            {
                workspaceManager.OpenPanel(PaneType.Criteria);
            }
            else
            {
                workspaceManager.ClosePanel(PaneType.Criteria);
            }
        }
    }
}
