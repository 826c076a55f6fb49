/*
 * Adds a Jump menu action when exactly one cubby is selected. Executing it builds a no-destination
 * jump instruction for every Instrument among the context toys and runs one JumpInstrumentCommand
 * with all of them.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Threading.Tasks;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class JumpInstrumentUserAction : UserAction
    {
        public static void AddUserActionsForContext(
            IFacade facade,
            List<IUserAction> actionList,
            List<ICubbyViewModel> cubbyVMs,
           List<IToyViewModel> __,
           List<Toy> ____)
        {
            // Only the selection count is checked. The instrument's connection state is not
            // checked here.
            if (cubbyVMs.Count == 1)
            {
                actionList.Add(new JumpInstrumentUserAction(facade));
            }
        }

        public JumpInstrumentUserAction(IFacade facade) : base(facade)
        {
        }

        protected override async Task OnExecute()
        {
            // OfType drops any context toy that is not an Instrument, so a selection without
            // instruments gives an empty instruction list.
            var instrumentsToNewInstruments = JumpInstrumentInstruction.GetJumpInstructionsToNewInstruments(
                ContextToys.OfType<Instrument>().ToList());
            var jumpInstCmd = new JumpInstrumentCommand(Facade, instrumentsToNewInstruments);

            await jumpInstCmd.Run();
        }

        public override string MenuTitle => CommandStrings.Jump;
        public override int Priority => 930;
    }
}
