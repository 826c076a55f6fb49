/*
 * Carries a new workflow to the prompting thread, which cancels any current workflow before
 * starting this one.
 */
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public class BeginPromptPacket
    {
        public IPromptWorkflow Prompt { get; }

        public BeginPromptPacket(IPromptWorkflow prompt)
        {
            Prompt = prompt;
        }
    }
}
