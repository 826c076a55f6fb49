/*
 * Context node with no state beyond its base; its serialization constructor only forwards to the
 * base.
 */
namespace GARSALIA.Data.Metrology
{
    using GARSALIA.Core;
    using GARSALIA.Data.Framework;

    [Blur("SPCControlNode", 0)]
    public class SPCControlNode : ContextNode
    {
        public SPCControlNode()
        {
        }

        protected SPCControlNode(BlurSerializer s)
            : base(s)
        {
        }
    }
}
