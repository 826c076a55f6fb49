using GARSALIA.Logging;
using System.Threading.Tasks;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Represent a user action that selects all selectable items.
    /// </summary>
    public class SelectAllUserAction : UserAction
    {
        /// <summary>
        /// Selects every selectable item and is also offered in SPC sample and viewer contexts.
        /// </summary>
        public SelectAllUserAction(Interfaces.Data.IFacade facade) : base(facade) { }

        protected override async Task OnExecute()
        {
            // The selection is tagged as coming from the user.
            await Facade.SelectionManager.SelectAll(Interfaces.Prompting.SelectionSource.User);
        }

        protected override bool IsSupportedInSpcSampleContext => true;
        protected override bool IsSupportedInInspireViewer => true;
        public override sealed string MenuTitle => Strings.Select_All;

        /// <summary>
        /// The key gesture shown for this action.
        /// </summary>
        public override string InputGestureText => "Ctrl+A";
    }
}
