/*
 * Image item on a drawing with no data of its own beyond DrawingItemBase.
 */
using System.Drawing.Imaging;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    [Blur("DrawingImage")]
    public class DrawingImage : DrawingItemBase
    {
        public DrawingImage()
        {
        }

        protected DrawingImage(BlurSerializer s) : base(s)
        {
        }
    }
}
