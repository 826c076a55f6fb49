/*
 * Lays out callout boxes on the graphics pane. Compute turns each callout's anchor from normalized
 * coordinates (-1 to 1, y up) into pixels and tries four corner positions around it. Each position
 * is clamped into the arrange region, and the first one that overlaps no box placed so far is
 * taken. Callouts are handled in order, so earlier ones claim space first, and any left without a
 * spot are hidden. Compute also records the pane size and region, which IsLayoutUpdateNeeded
 * compares against so callers can skip work when nothing changed.
 */
using GARSALIA.Core;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces.UI;

namespace UI.Graphics3D.ViewModels
{
    /// <summary>
    /// Places callout boxes next to their anchors inside the arrange region so that they do not
    /// overlap; a callout with no free place is hidden by auto arrange.
    /// </summary>
    public class CalloutLayoutEngine
    {
        /// <summary>
        /// Pixel offset between an anchor and the nearest corner of its box, applied on both axes.
        /// </summary>
        private const double Gap = 10;
        private readonly IGraphicsPane _pane;
        private Size _lastPaneSize;
        /// <summary>
        /// Snapshot from the last Compute; _lastRegion stays null until the first Compute, so
        /// IsLayoutUpdateNeeded returns true before it.
        /// </summary>
        private NRectangle _lastRegion;

        public CalloutLayoutEngine(IGraphicsPane pane)
        {
            _pane = pane;
        }

        /// <summary>
        /// Looked up from the pane's attach point on each access, so every call sees the current
        /// size.
        /// </summary>
        private Size PaneSize => IoC.GetInstance<IBorderHelper>().GetActualSize(_pane.AttachPoint);

        /// <summary>True when the region or the pane size changed since the last Compute.</summary>
        public bool IsLayoutUpdateNeeded(NRectangle region)
        {
            var size = PaneSize;
            return _lastRegion == null || !SameRect(_lastRegion, region)
                   || size.Width != _lastPaneSize.Width || size.Height != _lastPaneSize.Height;
        }

        public void Compute(IEnumerable<CalloutToyViewModelBase> callouts, NRectangle region)
        {
            var size = PaneSize;
            // Stored before the zero-size check, so a Compute on a collapsed pane still counts as
            // done for that size and region.
            _lastPaneSize = size;
            _lastRegion = new NRectangle(region.TopLeft, region.Size);
            double w = size.Width, h = size.Height;
            if (!(w > 0 && h > 0))
                return;

            // An empty region means the whole pane.
            double left = region.TopLeft.x, top = region.TopLeft.y;
            // Each axis falls back on its own: a region with width 0 and height 50 spans the full
            // pane width and only 50 pixels down from its top.
            double right = region.Size.x > 0 ? left + region.Size.x : w, bottom = region.Size.y > 0 ? top + region.Size.y : h;
            var placed = new List<(double l, double t, double r, double b)>();

            // Top to bottom on screen, so neighbours keep their vertical order.
            foreach (var vm in callouts.OrderByDescending(c => c.Anchor.y))
            {
                // Example: with w = 800 and h = 600, anchor (0.5, 0.5) gives ax = 600 and ay =
                // 150, because y is flipped so +1 is the top edge.
                double ax = (vm.Anchor.x / 2 + 0.5) * w, ay = (0.5 - vm.Anchor.y / 2) * h;
                double cw = vm.ViewWidth, ch = vm.ViewHeight;
                (double l, double t, double r, double b)? spot = null;
                // Candidates in order: above right, below right, above left, below left of the
                // anchor.
                foreach (var (x, y) in new[] { (ax + Gap, ay - ch - Gap), (ax + Gap, ay + Gap), (ax - cw - Gap, ay - ch - Gap), (ax - cw - Gap, ay + Gap) })
                {
                    // Clamping pulls a box back inside the region; a box wider than the region
                    // ends at l = left and then fails the fit check below.
                    var l = Math.Max(left, Math.Min(x, right - cw));
                    var t = Math.Max(top, Math.Min(y, bottom - ch));
                    if (l + cw > right || t + ch > bottom)
                        continue;
                    // Strict comparisons, so boxes that only touch along an edge do not count as
                    // overlapping.
                    if (!placed.Any(p => l < p.r && l + cw > p.l && t < p.b && t + ch > p.t))
                    {
                        spot = (l, t, l + cw, t + ch);
                        break;
                    }
                }

                vm.HiddenByAutoArrange = spot == null;
                vm.IsVisible = spot != null;
                if (spot is not { } s)
                    continue;
                placed.Add(s);
                // Stored as fractions of the pane size, not as pixels.
                vm.ViewRelativeLeft = s.l / w;
                vm.ViewRelativeTop = s.t / h;
            }
        }

        private static bool SameRect(NRectangle a, NRectangle b) =>
            a.TopLeft.x == b.TopLeft.x && a.TopLeft.y == b.TopLeft.y && a.Size.x == b.Size.x && a.Size.y == b.Size.y;
    }
}
