/*
 * Offers a menu action that makes the single selected frame the working frame. CanExecute accepts
 * exactly one valid frame toy among the context toys that is not already active, and stores it in
 * _frameToy. OnExecute runs a SetWorkingFrameCommand on that stored frame, so CanExecute must have
 * run before it.
 */
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SetWorkingFrameUserAction : UserAction
    {
        private FrameToy _frameToy;
        public SetWorkingFrameUserAction(IFacade facade) : base(facade) { }

        protected override async Task OnExecute()
        {
            var command = new SetWorkingFrameCommand(Facade, _frameToy);
            await command.Run();
        }

        protected override bool CanExecute()
        {
            var selectedFrames = ContextToys.OfType<FrameToy>().ToList();
            // Example: two selected frames, or none, disable the action; other kinds of toy are
            // ignored by OfType.
            if (selectedFrames.Count != 1)
                return false;
            _frameToy = selectedFrames.First();
            if (!_frameToy.Valid)
                return false;

            if (_frameToy == Facade.Building.Converter.WorkingFrameToy)
                return false;
            return true;
        }

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override bool IsSupportedInInspireViewer => true;

        public override string MenuTitle => Strings.Make_Active_Frame;
    }
}
