/*
 * Base for items placed on a drawing. After a batch update, it returns the drawing that owns its
 * first holder as the toy to refresh.
 */
using System.Drawing.Imaging;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Data.Metrology
{
    [Blur("DrawingItemBase")]
    public class DrawingItemBase : MetrologyBuildingToy, ITriggerToyUpdate
    {
        public DrawingItemBase()
        {
        }

        protected DrawingItemBase(BlurSerializer s) : base(s)
        {
        }

        public Toy ToUpdateAfterBatch(Cubby instanceToConsider = default)
        {
            return GetFirstHolderOfMe().Parent as DrawingToy;
        }
    }
}
