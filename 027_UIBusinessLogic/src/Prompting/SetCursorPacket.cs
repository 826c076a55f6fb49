/*
 * Names the data template passed to the active workflow's SetCursor, defaulting to the standard
 * prompt cursor.
 */
namespace UI.BusinessLogic.Prompting
{
    public class SetCursorPacket
    {
        public readonly string DataTemplate;

        public SetCursorPacket(string dataTemplate = "StandardPromptCursor")
        {
            DataTemplate = dataTemplate;
        }
    }
}
