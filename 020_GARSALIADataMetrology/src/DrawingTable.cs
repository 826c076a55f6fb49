/*
 * Table on a drawing, linked to its source toy through the inherited DrawingItem slot.
 */
using System.Drawing.Imaging;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    [Blur("DrawingTable")]
    public class DrawingTable : DrawingItemWithToy
    {
        public DrawingTable()
        {
        }

        protected DrawingTable(BlurSerializer s) : base(s)
        {
        }
    }
}
