using UI.Interfaces.Data;
using System;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;

namespace UI.WpfCore.ViewModels.FindBugsDeveloperWindow
{
    public class FacadeStateSafetyChecks
    {
        /// <summary>
        /// Polls every 10 ms with no timeout. If PlayListViewModel is never set, the returned task
        /// never completes.
        /// </summary>
        public static async Task AfterLoadOrImportCheck(IFacade facade, bool imported)
        {
            // Make sure we only make this call after the load is COMPLETELY finished
            // PlayListViewModels don't get created until EXACTLY the right time near the end of all facade construction
            while (facade.PlayListViewModel is null)
            {
                await Task.Delay(10);
            }

            if(!imported)
            {
                var list = facade.Root.Cubby.GetDescendentToysOfType<PlayList>().Where(c => c.FindDrawingAncestor() is null).ToList();
            }
        }
    }
}
