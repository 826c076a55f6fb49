/*
 * Carries a hover-dwell event for the active workflow's OnHoverLoiter; the prompting queue is
 * built with this type as the single entry in its type set.
 */
using UI.Interfaces.Prompting;

namespace UI.BusinessLogic.Prompting
{
    public class MouseLoiterPacket
    {
        public readonly object Item;

        /// <summary>
        /// Selection source
        /// </summary>
        public readonly SelectionSource Source;

        public MouseLoiterPacket(object item, SelectionSource source)
        {
            Item = item;
            Source = source;
        }
    }
}
