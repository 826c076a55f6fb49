/*
 * Carries a hover-start event to the prompting thread, where the active workflow's OnHoverEnter
 * gets the item and its selection source.
 */
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public class MouseEnterPacket
    {
        public readonly object Item;

        /// <summary>
        /// Selection source
        /// </summary>
        public readonly SelectionSource Source;

        public MouseEnterPacket(object item, SelectionSource source)
        {
            Item = item;
            Source = source;
        }
    }
}
