/*
 * Creates an alignment as soon as the step begins. The behavior comes from the shared
 * AlignmentHolder, and the new alignment is stored back in that holder for later readers.
 */
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting
{
    public class AddAlignmentStep : PromptStepBase
    {
        protected readonly AlignmentHolder _holder;
        public CommandWithToyResult<Alignment> CreateAlignmentCmd { get; protected set; }

        public AddAlignmentStep(IFacade facade, AlignmentHolder holder) : base(facade)
        {
            _holder = holder;
        }

        protected override IPromptStep OnMakeCopy()
        {
            return new AddAlignmentStep(Facade, _holder);
        }

        protected override void OnBegin()
        {
            CreateAlignmentCmd = new AddAlignmentCommand(Facade, null, _holder.Behavior);
            // Wait blocks until the command finishes, so NewToy is already set when the next line
            // stores it.
            CreateAlignmentCmd.Run().Wait();
            _holder.Alignment = CreateAlignmentCmd.NewToy;
        }
    }
}
