/*
 * Menu entry for recent project files, enabled only while the recent-files settings hold at least
 * one job file. It is also offered in the viewer and in the Spc sample context.
 */
using System.Threading.Tasks;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    public class OpenRecentUserAction : UserAction, IMenuUserAction
    {          
        public OpenRecentUserAction() 
        {
            
        }

        protected override Task OnExecute()
        {
            return null;
        }

        protected override bool CanExecute()
        {
            // This is checked on each query, so the state follows the shared settings instance.
            return OverwriteSettingsProfile<RecentFilesSettings>.Instance.RecentJobFiles.Count > 0;
        }

        public override string MenuTitle => Strings.Open_Recent;
        protected override bool IsSupportedInInspireViewer => true;
        protected override bool IsSupportedInSpcSampleContext => true;
    }
}
