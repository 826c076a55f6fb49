/*
 * Adds a menu action that shows a watch window for each watch window view model in the current
 * context, handing that view model's toy and the facade to WatchWindowManager. It does not
 * override CanExecute, so whether it is available is left to the base UserAction.
 */
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Show watch windows defined in the building
    /// </summary>
    public class ShowWatchWindowUserAction : UserAction
    {
        #region Constructor

        public ShowWatchWindowUserAction( IFacade facade )
            : base( facade )
        {
        }

        #endregion

        #region Public Methods

        protected override async Task OnExecute()
        {
            // The matches are copied into a list before the loop, so the loop walks a fixed
            // snapshot of the context.
            foreach( var watchWindowToyVm in ContextToyViewModels.OfType<WatchWindowToyViewModel>().ToList() )
            {
                WatchWindowManager.Show( watchWindowToyVm.Toy, Facade );
            }
        }

        #endregion

        #region Public Properties
        public override string MenuTitle => CommandStrings.Show_Watch_Window;

        public override string IconResource => "WatchWindowIcon";

        protected override bool IsSupportedInSpcSampleContext => true;

        public override int Priority => 950;

        #endregion
    }
}
