/*
 * A serializable Node subclass that passes false to the base constructor and adds no state.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology.MetrologyBuilding_Toys
{
    [Blur("GdtNode")]
    public class GdtNode : Node
    {
        public GdtNode() : base(false) 
        {
        }

        protected GdtNode(BlurSerializer s) : base(s) 
        {
        }
    }
}
