/*
 * Query and refresh helpers that work over a view model manager and a facade.
 */
using GARSALIA.Data.Framework;
using GARSALIA.GraphicsPanes;

namespace UI.Interfaces.Data
{
    public static class ManageThingViewModelExtensions
    {
        /// <summary>
        /// Skips any cubby whose toy is a RootToy. GetToy is called again each time the sequence is
        /// enumerated.
        /// </summary>
        public static IEnumerable<ICubbyViewModel> AllCubbyViewModels(this IManageThingViewModels m) => m.CubbyLookup.Values.Where(cvm => ((cvm.GetToy()) is not RootToy));
        
        public static IEnumerable<TToyViewModel> AllToyViewModelsOfType<TToyViewModel>(this IManageThingViewModels m) => m.ToyLookup.Values.OfType<TToyViewModel>().ToList();

        public static void RefreshAllToyVms(this IFacade f)
        {
            var allToyVms = f.ViewModelManager?.AllToyViewModels;
            if (allToyVms == null)
                return;

            // The list is copied once, so the refresh request and the graphics update get the same
            // items.
            var toyVms = allToyVms.ToList();
            f.RequestRefresh(toyVms);
            f.GraphicsPaneMgr.UpdateGraphicsForObjects(toyVms, GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
        }
    }
}
