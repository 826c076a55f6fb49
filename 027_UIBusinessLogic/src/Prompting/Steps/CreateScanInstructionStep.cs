/*
 * Builds a scan instruction set from a perimeters toy and hands it on through a shared holder. The
 * perimeters holder must already hold its toy when the step begins. Later steps that share the
 * instruction holder read the new toy from it, and copies share both holders.
 */
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands.Instruments;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting.Steps
{
    public class CreateScanInstructionStep : PromptStepBase
    {
        #region Private Fields

        private readonly ToyHolder<PlayMeasurePerimetersToy> _perimetersToy;
        private readonly ToyHolder<ScanInstructionSetToy> _instructionToy;

        #endregion

        #region Constructors

        public CreateScanInstructionStep(IFacade facade, ToyHolder<PlayMeasurePerimetersToy> perimetersToy, ToyHolder<ScanInstructionSetToy> instructionToy)
            : base(facade)
        {
            _perimetersToy = perimetersToy;
            _instructionToy = instructionToy;
        }

        #endregion

        #region head callbacks

        protected override IPromptStep OnMakeCopy()
        {
            return new CreateScanInstructionStep(Facade, _perimetersToy, _instructionToy);
        }

        protected override void OnBegin()
        {
            var cmd = new AddScanInstructionCommand(Facade, _perimetersToy.Toy);
            cmd.Run().Wait();
            // The holder is only filled after Wait has returned and the command has finished.
            _instructionToy.Toy = cmd.NewToy;
        }

        #endregion
    }
}
