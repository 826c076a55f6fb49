/*
 * Dialog view model that shows one tolerance table, built by ToleranceTableViewModelBuilder, and
 * takes its window title from that table view model's name.
 */
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Tolerance.ToleranceTable;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel.NominallyDefined
{
    public class ToleranceTableDialogViewModel : ViewBoss
    {
        public ToleranceTableDialogViewModel(IFacade facade, IToleranceTable toleranceTable) : 
            base(new WindowParameters(null, true, null, true, true), null, true, true, true, true, null)
        {
            ToleranceTableViewModel = ToleranceTableViewModelBuilder.Create(facade, toleranceTable);
        }

        [Refreshable]
        public IToleranceTableViewModel ToleranceTableViewModel { get; }

        public override string Title => ToleranceTableViewModel.TableName;
    }
}
