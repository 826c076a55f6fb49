/*
 * Drawing item that points to another toy through the DrawingItem slot, replacing the toy in that
 * slot when present or adding a slot otherwise. Its tag carries schema 1.
 */
using System.Drawing.Imaging;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    [Blur("DrawingItemWithToy", 1)]
    public class DrawingItemWithToy : DrawingItemBase
    {
        public DrawingItemWithToy()
        {
        }

        protected DrawingItemWithToy(BlurSerializer s) : base(s)
        {
            // Schema 0 data holds an extra bool here. It is read and dropped so later fields stay
            // aligned.
            if(s.GetSavedSchema(typeof(DrawingItemWithToy))<1)
            {
                s.ReadBool();
            }
        }

        public virtual bool CanExistWithoutToy => false;

        public MetrologyBuildingToy GetItemsToy() =>
            (MetrologyBuildingToy)GetPrescribedChildsToy(PrescribedChild.DrawingItem);

        public void SetItemsToy(MetrologyBuildingToy toyForItem)
        {
            var cubby = GetPrescribedChild(PrescribedChild.DrawingItem);
            if(cubby!=null)
                cubby.ReplaceToy(toyForItem, true);
            else
                this.AddChild(new Cubby(toyForItem, PrescribedChild.DrawingItem), true, true);
        }
    }
}
