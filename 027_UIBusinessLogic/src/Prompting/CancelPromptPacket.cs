/*
 * Empty marker, queued by Escape or CancelPrompt, that cancels the active workflow.
 */
namespace UI.BusinessLogic.Prompting
{
    public class CancelPromptPacket
    {
        public CancelPromptPacket() { }
    }
}
