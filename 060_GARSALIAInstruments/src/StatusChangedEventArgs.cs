/*
 * Carries one status update to the host handler; each sender fills only the fields its message
 * uses.
 */
namespace GARSALIA.Instruments
{
    public class StatusChangedEventArgs
    {
        public string? instrumentName;
        public string? generalStatusMsg;
        public string? measStatusMsg;
        public hudStatusType hudStat;
        public double value1;
        public double value2;
    }

}
