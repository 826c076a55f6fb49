/*
 * Lets the user pick objects from the data tree and add them to an open drawing. An object is
 * selectable only if it is not itself a drawing and the report factory can build a report for it.
 * The chosen objects go to the drawing window as one add command, and the dialog closes
 * afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Reporting.Reports;

namespace UI.Reporting.Wpf.ViewModels;

public class DrawingAddObjectsViewModel : DrawingTreeSelectBaseViewModel
{
    private readonly DrawingWindowViewModel _drawingWindowViewModel;

    public DrawingAddObjectsViewModel(IFacade facade, DrawingWindowViewModel drawingWindowViewModel)
        : base(facade, facade.DataNode)
    {
        _drawingWindowViewModel = drawingWindowViewModel;
    }

    public override string WindowName => PropertyStrings.Drawing_Add_Objects;

    /// <summary>
    /// Points view lookup at the shared tree-select view instead of one matched to this class.
    /// </summary>
    public override string MatchingViewOverride => "DrawingTreeSelectView";

    protected override bool IsSelectable(ToyViewModelWrapper tvm)
    {
        // A null report from the factory marks the object's type as unsupported, so it cannot be
        // picked.
        return tvm.TargetToyViewModel is not DrawingToyViewModel
               && Injector.GetInstance<IReportFactory>().GetNewReportFromObjectType(tvm.GetToy(), Facade, false) != null;
    }

    public override async Task ProcessSelectedItemsAndClose(List<ICubbyViewModel> selectedCubbyVms)
    {
        await _drawingWindowViewModel.AddItemAndSetSelection(new AddDrawingItemCommand(Facade, _drawingWindowViewModel.DrawingViewModel.Toy,
            selectedCubbyVms.Select(cvm => cvm.GetToy()).ToList()));
        // Runs only after the awaited add command completes, so the dialog stays open until the
        // items are added.
        ForceClose();
    }
}
