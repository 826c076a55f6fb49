/*
 * Color bar item on a drawing, linked to a graphical item through the GraphMapItem slot. The
 * setter replaces the toy in that slot when it exists and otherwise adds a new slot.
 */
using System.Drawing.Imaging;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Drawings;

namespace GARSALIA.Data.Metrology
{
    [Blur("DrawingColorBar")]
    public class DrawingColorBar : DrawingItemWithToy
    {
        public DrawingColorBar()
        {
        }

        protected DrawingColorBar(BlurSerializer s) : base(s)
        {
        }

        /// <summary>
        /// A hard cast, so a toy of another type in the slot throws.
        /// </summary>
        public DrawingGraphicalBase GetDrawingGraphicsItem() =>
            (DrawingGraphicalBase)GetPrescribedChildsToy(PrescribedChild.GraphMapItem);

        public void SetDrawingGraphicsItem(DrawingGraphicalBase toyForItem)
        {
            var cubby = GetPrescribedChild(PrescribedChild.GraphMapItem);
            if(cubby!=null)
                cubby.ReplaceToy(toyForItem, true);
            else
                this.AddChild(new Cubby(toyForItem, PrescribedChild.GraphMapItem), true, true);
        }
    }
}
