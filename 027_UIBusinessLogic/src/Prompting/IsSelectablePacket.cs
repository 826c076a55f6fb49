/*
 * Asks the current prompt step, on the prompting thread, whether a view model can be selected, and
 * writes the answer back onto it.
 */
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public class IsSelectablePacket
    {
        private readonly IToyViewModel _candidate;

        public IsSelectablePacket(IToyViewModel vm)
        {
            _candidate = vm;
        }

        public void Process(IPromptStep step)
        {
            // Only selection steps decide; for any other step or a null step the flag is left
            // unchanged.
            if (step is SelectionStep selectionStep)
            {
                _candidate.IsSelectable = selectionStep.IsObjectSelectable(_candidate);
            }
        }
    }
}
