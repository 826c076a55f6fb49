/*
 * Drawing item that stores an annotation kind. The kind decides whether the item may be deleted,
 * and it is written after the base item's data when serialized.
 */
using System.Drawing.Imaging;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    [Blur("DrawingAnnotation")]
    public class DrawingAnnotation : DrawingItemBase
    {
        public AnnotationType AnnotationType;

        public override DeleteQueryResultType CanBeDeleted(bool isParentDeletePending = false)
        {
            // This fakes crap out.
            // Don't try to compute the truth.
            if(isParentDeletePending)
                return DeleteQueryResultType.yes_and_it_will_be_deleted;

            // Content-region annotations refuse deletion on their own, but the parent check above
            // still allows it when the parent is being deleted.
            if(AnnotationType==AnnotationType.ContentRegion)
                return DeleteQueryResultType.no;

            return base.CanBeDeleted(isParentDeletePending);
        }

        public DrawingAnnotation()
        {
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // The reading constructor must read this at the same position, right after the base
            // data.
            s.Write(this.AnnotationType);
        }

        protected DrawingAnnotation(BlurSerializer s) : base(s)
        {
            this.AnnotationType=s.Read<AnnotationType>();
        }
    }
}
