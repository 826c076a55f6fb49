/*
 * Imports CAD files after checking each path against the CAD importer. ImportFiles sorts the paths
 * into supported and unsupported lists. If any path is unsupported it shows one error box and
 * imports nothing. Otherwise it runs an AddCadFileCommand for each file and awaits it before
 * starting the next. Each command gets a prompter that, for a file without units, shows a dialog
 * naming the file and answers with the preferred import units from the CAD settings.
 */
using GARSALIA.CAD;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.Interfaces;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Represents a command that imports CAD files.
    /// </summary>
    public class ImportCADUserAction : ImportUserActionBase
    {
        public ImportCADUserAction(IFacade facade, IEnumerable<string> filePaths, Cubby parentContext) : base(facade, filePaths, parentContext)
        {
        }

        public override string MenuTitle
        {
            get { return CommandStrings.Import_CAD; }
        }

        public override string IconResource
        {
            get { return "ImportCadIcon"; }
        }

        public override string Tooltip
        {
            get { return TooltipStrings.Import_CAD_Tooltip; }
        }

        /// <summary>
        /// An empty sequence of paths leaves both lists empty, so nothing is shown and nothing is
        /// imported.
        /// </summary>
        protected override async Task ImportFiles(IEnumerable<string> filePaths)
        {
            var validFiles = new List<string>();
            var invalidFiles = new List<string>();
            foreach (var file in filePaths)
            {
                if (ProviderStubHub.CADImporter.FileIsSupported(file))
                {
                    validFiles.Add(file);
                }
                else
                {
                    invalidFiles.Add(file);
                }
            }

            // If there are any invalid files warn the user
            if (invalidFiles.Any())
            {
                // With one bad file the message names that file. With two or more bad files a
                // general message is used, so paths a.x and b.y both unsupported give the
                // several-files text.
                var multiple = invalidFiles.Count > 1;
                var message = multiple
                                  ? CommandStrings.Several_files_could_not_be_imported_
                                  : string.Format(CommandStrings.__0__could_not_be_imported_, invalidFiles[0]);

                Injector.GetInstance<IGarsaliaMessageBoxService>(null)
                                .ShowError(CommandStrings.Import_Failure, CommandStrings.Invalid_Files_Detected, message, GarsaliaMessageBox.StartupLocation.MainWindow);
                // Returning here drops the valid files too, so a single unsupported path stops the
                // whole import.
                return;
            }

            // If we have some valid files, handle them one by one
            if (validFiles.Any())
            {
                // Each file is awaited before the next starts, so prompts and imports happen one
                // at a time in list order.
                foreach (var cadFile in validFiles)
                {
                    await new AddCadFileCommand(Facade, cadFile, true, _parentContext)
                    {
                        UnitlessPrompter = async () =>
                        {
                            // The prompt shows only the file name, not the full path.
                            var vm = new UnitlessCadPromptViewModel { FileName = System.IO.Path.GetFileName(cadFile) };
                            await vm.Show();

                            // The units always come from the settings profile, not from the
                            // dialog. The dialog only decides whether to cancel: Canceled is true
                            // when the user did not continue.
                            return new UnitlessPromptResult
                                   {
                                       Units = OverwriteSettingsProfile<CADSettings>.Instance.PreferredImportCADModelUnits,
                                       Canceled = !vm.Continue
                                   };
                        }
                    }.Run();
                }
            }
        }
    }
}
