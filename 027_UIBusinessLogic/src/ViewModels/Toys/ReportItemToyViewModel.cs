/*
 * Shows one report entry, naming and borrowing the icon of the item it reports, and finding the
 * view model of the section that holds it.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys;

[Blur]
public class ReportItemToyViewModel : ToyViewModel<ReportItemToy>
{
    #region Var and Constructors
    public ReportItemToyViewModel(ReportItemToy toy, IFacade facade) 
        : base(toy, facade, VisibilityState.VisibleInTree) { }
    protected ReportItemToyViewModel(BlurSerializer s) 
        : base(s) { }
    #endregion

    #region Display Properties
    /// <summary>
    /// Falls back to an empty string when the toy or the reported item is null.
    /// </summary>
    public string ReportedItemName => Toy?.GetItemToReport()?.Name ?? "";
    /// <summary>
    /// The cast yields null when the holder's parent toy has no view model or is not a report
    /// section.
    /// </summary>
    public ReportSectionToyViewModel ReportSectionVm => Facade.ViewModelManager.ViewModelForToy(Toy.GetFirstHolderOfMe().Parent.GetToy()) as ReportSectionToyViewModel;
    public override string IconResource => Facade.ViewModelManager.ViewModelForToy(Toy?.GetItemToReport())?.IconResource;
    #endregion

    #region AffectedViewModels

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();

        // The report options' view model is refreshed together with this one, after the base
        // refresh.
        Toy.GetReportOptions().GetViewModel(Facade)?.ProcessorRefresh();
    }
    #endregion

    #region Privates

    #endregion
}
