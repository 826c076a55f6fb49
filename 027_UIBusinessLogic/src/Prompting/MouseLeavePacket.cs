/*
 * Carries a hover-end event; the active workflow's OnHoverLeave gets the item.
 */
namespace UI.BusinessLogic.Prompting
{
    public class MouseLeavePacket
    {
        public readonly object Item;

        public MouseLeavePacket(object item)
        {
            Item = item;
        }
    }
}
