/*
 * Drawing whose children hold the drawing items. GetDrawingItems builds a new list of the child
 * toys that are DrawingItemBase and skips every other kind.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    [Blur("DrawingToy")]
    public class DrawingToy : MetrologyBuildingToy, IUpdateWhenWalked
    {
        public DrawingToy()
        {
        }

        protected DrawingToy(BlurSerializer s) : base(s)
        {
        }

        public List<DrawingItemBase> GetDrawingItems()
        {
            return Children.Select(c => c.GetToy()).OfType<DrawingItemBase>().ToList();
        }
    }
}
