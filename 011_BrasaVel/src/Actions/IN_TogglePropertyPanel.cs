/*
 * Opens or closes the property panel through the workspace manager. When opening, it loads the
 * currently selected toy view models into the panel and waits for the panel to finish loading.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Managers;

namespace BrasaVel.Actions
{
    [ExposeToScripting(Description = "Opens property panel to the currently selected items.")]
    public class IN_TogglePropertyPanel : ScriptingCommand
    {
        public IN_TogglePropertyPanel() { }
        public IN_TogglePropertyPanel(bool showPanel = true)
        {
            ShowPanel = showPanel;
        }

        [Input("Toggle Property Panel (Hide/Show)")]
        public bool ShowPanel { get; set; } = true;

        protected override async Task RunTask()
        {
            IWorkspaceManager workspaceManager = IoC.Current.Container.GetInstance<IWorkspaceManager>();

            if (ShowPanel)
            {
                workspaceManager.OpenPanel(PaneType.Properties);
                // The panel is opened before its view model is given items, and the task waits for
                // loading so later steps see a filled panel.
                CurrentFacade.PropertyPanelViewModel.LoadItems(CurrentFacade.SelectionManager.SelectedToyViewModels);
                CurrentFacade.PropertyPanelViewModel.WaitForPanelToLoad();
            }
            else
            {
                workspaceManager.ClosePanel(PaneType.Properties);
            }
        }
    }
}
