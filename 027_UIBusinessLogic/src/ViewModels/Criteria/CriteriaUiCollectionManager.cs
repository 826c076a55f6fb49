/*
 * Runs the generic UI collection manager over criteria details, syncing from the given source and
 * matching items with the criteria-detail comparer.
 */
using UI.BusinessLogic.ViewModels.UiCollection;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Criteria;

public class CriteriaUiCollectionManager : UiCollectionManager<ICriteriaDetail>
{
    public CriteriaUiCollectionManager(ISynchronizeCriteriaDetails critSetVm) : base(critSetVm,
        CriteriaDetailViewModel.CriteriaDetailViewModelComparer)
    {
    }
}
