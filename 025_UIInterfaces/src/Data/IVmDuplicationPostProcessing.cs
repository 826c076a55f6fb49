/*
 * Lets a view model finish a duplication, given lookups from source toys and view models to their
 * copies, plus the user's duplication options.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace UI.Interfaces.Data
{
    public interface IVmDuplicationPostProcessing
    {
        void DuplicationPostProcessing(IToyViewModel sourceToyVm 
            ,Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetToyLookup
            ,Dictionary<IToyViewModel, IToyViewModel> sourceToTargetVmLookup
            , GarsaliaDuplicationUserInfo duplicationOptions);
    }
}
