/*
 * Imports one or more xlsx files, each as its own spreadsheet toy. For each path the spreadsheet
 * service tries to build a workbook. On success, an AddSpreadsheetCommand creates a toy named
 * after the file, the code waits for that toy's view model, hands it the workbook and loads it
 * into the property panel. Paths that fail are collected and reported together in one error box
 * after the loop, so a bad file does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.Spreadsheet;
using UI.Localization;
using IoC = UI.Injection.IoC;

namespace UI.BusinessLogic.Commands.Spreadsheet
{
    public class CreateSpreadsheetFromXlsxUserAction : ImportUserActionBase
    {
        /// <summary>
        /// Dialog filter in label|pattern pairs. All files are listed first, then xlsx files only.
        /// </summary>
        protected override string FilterString => Strings.All_Files +" (*.*)|*.*|Excel Files (*.xlsx)|*.xlsx";

        public CreateSpreadsheetFromXlsxUserAction(IFacade facade, IEnumerable<string> filePaths = null, Cubby parentContext = null)
            : base(facade, filePaths, parentContext)
        {
        }

        protected override async Task ImportFiles(IEnumerable<string> filePaths)
        {
            var filesWithFailures = new List<string>();
            foreach (var filePath in filePaths)
            {
                var service = IoC.Current.Container.GetInstance<ISpreadsheetService>();
                // A file that cannot be turned into a workbook gets no toy and is only recorded
                // for the final report.
                if (!service.TryCreateWorkbookFromXlsxFile(filePath, out var workbook))
                {
                    filesWithFailures.Add(filePath);
                    continue;
                }

                // For example, a path ending in Run1.xlsx gives the toy the name Run1.
                var cubbyName = Path.GetFileNameWithoutExtension(filePath);
                var spreadsheetCommand = new AddSpreadsheetCommand(this.Facade, cubbyName);
                // The command is awaited because NewToy is read from it on the next line.
                await spreadsheetCommand.Run();
                var spreadsheetToy = spreadsheetCommand.NewToy;
                // Blocks until the new toy has a view model. The cast assumes spreadsheet toys are
                // wrapped by SpreadsheetToyViewModel.
                var viewModel = (SpreadsheetToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(spreadsheetToy);
                viewModel.SetWorkbook(workbook);

                if (Facade.PropertyPanelViewModel == null)
                {
                    //we are loading a table from a project file, we don't have a property panel,
                    UserAction.Injector.GetInstance<IWorkspaceManager>().OpenPanel(PaneType.Properties);
                }
                // This dereferences PropertyPanelViewModel, so the branch above must have made the
                // panel available when it was null.
                Facade.PropertyPanelViewModel.LoadItems(new List<IToyViewModel>{viewModel});
            }

            if (filesWithFailures.Any())
            {
                // All failed paths go into one message, each on its own line after a leading
                // newline.
                ShowErrorMessageBox(string.Format(CommandStrings.FailedToImport_files,
                    $"{Environment.NewLine}{string.Join(Environment.NewLine, filesWithFailures)}"));
            }
        }

        public override string MenuTitle => CommandStrings.Import_Excel_File;

        public override string IconResource => "ImportFileIcon";
    }
}
