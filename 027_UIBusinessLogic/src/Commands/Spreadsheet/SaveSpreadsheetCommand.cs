/*
 * Writes a spreadsheet toy's workbook to a file in a chosen format. Do looks up the toy's view
 * model, refreshes the workbook with the current values of its dynamic cells, and then exports it
 * to the stored path. The command is marked as not undoable.
 */
using System.Threading;
using GARSALIA.Data.Metrology.Spreadsheet;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Spreadsheet
{
    public class SaveSpreadsheetCommand : CommandBase
    {
        private readonly SpreadsheetToy _spreadsheetToy;
        private readonly string _path;
        private readonly SpreadsheetSaveFormat _saveFormat;

        public SaveSpreadsheetCommand(IFacade facade, SpreadsheetToy spreadsheetToy, string path, SpreadsheetSaveFormat saveFormat) : base(facade)
        {
            _spreadsheetToy = spreadsheetToy;
            _path = path;
            _saveFormat = saveFormat;
        }

        public override System.Exception CanExecuteException { get; }

        /// <summary>
        /// Saving only writes out the workbook, so the command is kept out of undo.
        /// </summary>
        protected override bool Undoable => false;

        public override void Do(CancellationToken cancelToken = default)
        {
            var spreadsheetViewModel = (SpreadsheetToyViewModel) Facade.ViewModelManager.WaitForToyToBeWrapped(_spreadsheetToy);
            var spreadsheetService = SpreadsheetToyViewModel.GetSpreadsheetService();
            var workBook = spreadsheetViewModel.Workbook;
            // A toy whose view model holds no workbook fails the command with a localized message,
            // and nothing is written.
            if (workBook == null)
            {
                throw new CommandFailureException(CommandStrings.Nothing_to_Save_);
            }
            // Wait blocks until the dynamic cells are written into the workbook, so the export on
            // the next line sees the latest values. Reversing these two steps would save stale
            // data.
            spreadsheetService.GenerateWithLatestValues(workBook, spreadsheetViewModel.DynamicCells).Wait();
            spreadsheetService.ExportSpreadsheet(workBook, this._path, this._saveFormat);
        }

        public override string Description { get; set; }
    }
}
