/*
 * Menu entry for recent imports, enabled only while the recent-files settings hold at least one
 * import file.
 */
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    public class ImportRecentUserAction : UserAction, IMenuUserAction
    {          
        public ImportRecentUserAction() 
        {
            
        }

        protected override Task OnExecute()
        {
            return null;
        }

        protected override bool CanExecute()
        {
            // This is read on each query, so the entry's state follows the shared settings
            // instance.
            return OverwriteSettingsProfile<RecentFilesSettings>.Instance.RecentImportFiles.Count > 0;
        }

        public override string MenuTitle => Strings.Import_Recent;
    }
}
