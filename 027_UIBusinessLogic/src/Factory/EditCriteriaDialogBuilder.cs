/*
 * Builds the dialog view model used to edit a criterion. GDT criteria get a GDTEditorViewModel
 * built from their own GDT display factory. Every other detail goes through its tolerance display
 * factory into an EditToleranceDialogViewModel that carries the accept action.
 */
namespace UI.BusinessLogic.Factory;

using Helpers;
using Interfaces;
using Interfaces.Data;
using Interfaces.UI;
using ViewModels;
using ViewModels.Criteria;
using ViewModels.Tolerance.EditToleranceViewModel.ToleranceViewModel;
using ViewModels.Tolerance.ToleranceDialogs;

public static class EditCriteriaDialogBuilder
{
    public static IViewBoss Create(ICriteriaDetail detail, IFacade facade, AcceptAction acceptAction)
    {
        if (detail is GDTCriteriaDetailViewModel gdt)
        {
            var gdtVm = gdt.GdtDisplayFactory.CreateGDTViewModel(facade);
            return new GDTEditorViewModel(facade, gdtVm);
        }

        return Create(detail.ToleranceDisplayFactory, facade, acceptAction);
    }

    public static IViewBoss Create(IToleranceDisplayFactory tolFactory, IFacade facade, AcceptAction acceptAction)
    {
        var vm = EditToleranceViewModelBuilder.Create(tolFactory, facade);
        return new EditToleranceDialogViewModel(vm, acceptAction);
    }
}
