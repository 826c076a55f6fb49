/*
 * Carries prompt text to the active workflow's UpdateCursor on the prompting thread.
 */
namespace UI.BusinessLogic.Prompting
{
    public class UpdateCursorPacket
    {
        public readonly string Prompt;

        public UpdateCursorPacket(string prompt)
        {
            Prompt = prompt;
        }
    }
}
