/*
 * Empty marker queued by Backspace; makes the active workflow back up a step.
 */
namespace UI.BusinessLogic.Prompting
{
    public class BackupRequestedPacket
    {
        public BackupRequestedPacket()
        {
        }
    }
}
