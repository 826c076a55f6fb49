/*
 * Callout item on a drawing that holds two prescribed child slots: one for the item it anchors to
 * and one for the callout itself. Each setter replaces the toy in an existing slot, or adds a new
 * slot when there is none.
 */
using System.Drawing.Imaging;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    [Blur("DrawingCallout")]
    public class DrawingCallout : DrawingItemWithToy
    {
        public DrawingCallout()
        {
        }

        protected DrawingCallout(BlurSerializer s) : base(s)
        {
        }

        /// <summary>
        /// A hard cast, so a toy of another type in the anchor slot throws.
        /// </summary>
        public DrawingItemBase GetDrawingItemForAnchor() =>
            (DrawingItemBase)GetPrescribedChildsToy(PrescribedChild.CalloutAnchor);

        public void SetDrawingItemForAnchor(DrawingItemBase toyForItem)
        {
            // Reusing the existing slot keeps a single anchor child.
            var cubby = GetPrescribedChild(PrescribedChild.CalloutAnchor);
            if(cubby!=null)
                cubby.ReplaceToy(toyForItem, true);
            else
                this.AddChild(new Cubby(toyForItem, PrescribedChild.CalloutAnchor), true, true);
        }

        /// <summary>
        /// Returns null rather than throwing when the slot holds another type.
        /// </summary>
        public CalloutToy GetCalloutToy() =>
            GetPrescribedChildsToy(PrescribedChild.Callout) as CalloutToy;
        public void SetCalloutToy(CalloutToy callout)
        {
            var cubby = GetPrescribedChild(PrescribedChild.Callout);
            if(cubby!=null)
                cubby.ReplaceToy(callout, true);
            else
                this.AddChild(new Cubby(callout, PrescribedChild.Callout), true, true);
        }
    }
}
