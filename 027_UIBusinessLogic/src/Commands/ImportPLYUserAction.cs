/*
 * Imports one or more PLY files after asking the user once for their length unit. Cancelling the
 * unit dialog imports nothing. Otherwise each path gets its own ImportPLYCommand with that unit,
 * awaited one after another, and the file is added to the recent-imports list through the
 * command's OnSuccess callback.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.BusinessLogic.Commands.ImportPLY;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
namespace UI.BusinessLogic.Commands
{
    public class ImportPLYUserAction : ImportUserActionBase
    {
        /// <summary>
        /// The filter is label|pattern pairs, with all files listed first and PLY second.
        /// </summary>
        protected override string FilterString => Strings.All_Files + " (*.*)|*.*|Polygon File Format (*.ply)|*.ply";

        public ImportPLYUserAction(IFacade facade, IEnumerable<string> filePaths, Cubby parentContext) : base(facade, filePaths, parentContext)
        {
        }

        protected override async Task ImportFiles(IEnumerable<string> filePaths)
        {
            ISelectLengthUnitsDialog specifyUnitsDialog = Injector.GetInstance<ISelectLengthUnitsDialog>();
            specifyUnitsDialog.SetTitle(Strings.Specify_PLY_Units);
            await specifyUnitsDialog.Show();
            if (specifyUnitsDialog.WasCanceled) { return; }

            // Each import is awaited before the next starts, and every file uses the unit chosen
            // once above.
            foreach (string filePath in filePaths)
            {
                UnitOfLength.UnitType unitType = specifyUnitsDialog.SelectedUnitType;
                // The recent-files entry is attached as OnSuccess, so it depends on the command's
                // success path rather than simply following Run.
                var cmd = new ImportPLYCommand(Facade, filePath, unitType) { OnSuccess = () => { OverwriteSettingsProfile<RecentFilesSettings>.Instance.AddToListOfRecentImportFiles(new FileInfo(filePath)); } };
                await cmd.Run();
            }
        }

        public override string MenuTitle => Strings.Import_PLY_file_;
        public override string IconResource => "ImportFileIcon";
    }
}
