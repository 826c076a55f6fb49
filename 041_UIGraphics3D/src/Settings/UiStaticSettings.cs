using System.Drawing;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.Settings
{
    /// <summary>
    /// Fixed display settings shared by the 3D translators: the axis colours and the bullseye
    /// drawn for a geometry construction.
    /// </summary>
    public static class UiStaticSettings
    {
        private const int BullseyeRings = 3;
        private const double BullseyeRadius = 10.0;

        public static readonly Color xAxisColor = Color.Red;
        public static readonly Color yAxisColor = Color.Lime;
        public static readonly Color zAxisColor = Color.Blue;

        /// <summary>
        /// Draws concentric rings on the construction's nominal (or else its actual) geometry,
        /// oriented by that geometry's frame; hides them when there is neither.
        /// </summary>
        public static void UpdateBullseye(GeometryConstructionToyViewModel vm, GeometryConstruction toy, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
        {
            var target = toy.GetNominal() ?? toy.GetActualPhysicalToy();
            for (var i = 0; i < BullseyeRings; i++)
            {
                var ring = (IGraphicsCircle)gfxSet.GetOrCreateEntity(i, gPro.AddCircle);
                ring.Visible = target != null;
                if (target != null)
                {
                    ring.Frame = target.Transform;
                    ring.Radius = BullseyeRadius * (i + 1) / BullseyeRings;
                    ring.DisplayColor = i % 2 == 0 ? xAxisColor : Color.White;
                    ring.UserData = vm;
                    ring.Selected = vm.IsGraphicallySelected;
                    ring.Highlighted = vm.IsGraphicallyHighlighted;
                }
                ring.Update();
            }
        }
    }
}
