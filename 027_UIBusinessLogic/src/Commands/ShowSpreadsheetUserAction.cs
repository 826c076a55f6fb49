/*
 * Adds a menu action that opens a spreadsheet, available only when the context holds exactly one
 * spreadsheet view model. CanExecute stores that view model in a field, and OnExecute clicks its
 * edit button, so OnExecute relies on an earlier CanExecute that returned true.
 */
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Show spreadsheet defined in the building
    /// </summary>
    public class ShowSpreadsheetUserAction : UserAction
    {
        #region Fields

        /// <summary>
        /// Set only when CanExecute returns true; a false result leaves any earlier value in place.
        /// </summary>
        private SpreadsheetToyViewModel _spreadsheetToyVm;
        #endregion

        #region Constructor

        public ShowSpreadsheetUserAction( IFacade facade )
            : base( facade )
        { }

        #endregion

        #region Public Methods

        protected override bool CanExecute()
        {
            var spreadsheetToyVms = ContextToyViewModels.OfType<SpreadsheetToyViewModel>().ToList();
            // Zero spreadsheet view models disable the action, and so do two or more.
            if( spreadsheetToyVms.Count != 1 )
            {
                return false;
            }
            _spreadsheetToyVm = spreadsheetToyVms.First();
            return true;
        }

        protected override async Task OnExecute()
        {
            _spreadsheetToyVm.EditSpreadsheetButton.OnUserClicked();
        }

        #endregion

        #region Public Properties

        protected override bool IsSupportedInSpcSampleContext => false;

        protected override bool IsSupportedInInspireViewer => true;

        public override string MenuTitle => PropertyStrings.Show_Spreadsheet;

        public override string IconResource => "SpreadsheetToyIcon";

        public override int Priority => 950;

        #endregion
    }
}
