/*
 * Graphical view of a cross-section cut on a drawing. It exposes its item toy typed as a cut and
 * states that it cannot exist without one.
 */
using System.Drawing.Imaging;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Drawings;

namespace GARSALIA.Data.Metrology
{
    [Blur("DrawingCrossSectionGraphicalView")]
    public class DrawingCrossSectionGraphicalView : DrawingGraphicalBase
    {
        public DrawingCrossSectionGraphicalView()
        {
        }

        protected DrawingCrossSectionGraphicalView(BlurSerializer s) : base(s)
        {
        }

        /// <summary>
        /// Null when the item toy is not a CrossSectionCutToy.
        /// </summary>
        public CrossSectionCutToy TypedItemToy => GetItemsToy() as CrossSectionCutToy;
        public override bool CanExistWithoutToy => false;
    }
}
