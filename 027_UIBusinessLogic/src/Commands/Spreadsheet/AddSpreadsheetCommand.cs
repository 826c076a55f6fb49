/*
 * Adds an empty SpreadsheetToy under the building's data node and records the returned cubby for
 * undo. The toy is named by the caller or, failing that, by the localized default.
 */
using System.Threading;
using GARSALIA.Data.Metrology.Spreadsheet;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Spreadsheet
{
    public class AddSpreadsheetCommand : CommandWithToyResult<SpreadsheetToy>
    {
        private readonly string _customName;

        public AddSpreadsheetCommand(IFacade facade, string customName = null) : base(facade)
        {
            // A null name, including the default argument, falls back to Strings.Spreadsheet. An
            // empty string is kept as given.
            _customName = customName ?? Strings.Spreadsheet;
        }

        public override System.Exception CanExecuteException { get; }

        public override void Do(CancellationToken cancelToken = default)
        {
            var cubby = Building.AddToy(Building.DataNode, _customName, new SpreadsheetToy());
            // The cubby from AddToy is passed to AddToUndo so that undoing removes the added toy.
            AddToUndo(cubby, cancelToken);
        }


        public override string Description { get => CommandStrings.Add_Spreadsheet; set { } }
    }
}
