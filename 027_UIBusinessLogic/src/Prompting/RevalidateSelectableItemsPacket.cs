/*
 * Empty marker; if the current step is a selection step, it revalidates its selectable items.
 */
namespace UI.BusinessLogic.Prompting
{
    public class RevalidateSelectableItemsPacket
    {
        public RevalidateSelectableItemsPacket()
        {
        }
    }
}
