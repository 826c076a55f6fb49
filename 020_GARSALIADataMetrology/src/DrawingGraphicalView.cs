/*
 * Plain graphical view on a drawing that adds nothing to DrawingGraphicalBase beyond its
 * serialization tag and constructors.
 */
using System.Drawing.Imaging;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Drawings;

namespace GARSALIA.Data.Metrology
{
    [Blur("DrawingGraphicalView")]
    public class DrawingGraphicalView : DrawingGraphicalBase
    {
        public DrawingGraphicalView()
        {
        }

        protected DrawingGraphicalView(BlurSerializer s) : base(s)
        {
        }
    }
}
