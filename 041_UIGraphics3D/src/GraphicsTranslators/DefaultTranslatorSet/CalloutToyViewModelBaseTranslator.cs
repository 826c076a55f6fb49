/*
 * Draws a leader line from a callout's 3D anchor to the edge of its on-screen callout box.
 * OnUpdateObjectRequest removes the line when the view model is hidden or its anchor is invalid.
 * Otherwise it creates the line once, refreshes colour, selection, highlight and frame on every
 * pass, and reads the pane's actual size. Only when both pane dimensions are finite and nonzero
 * does it ask GetAttachPointInWindowCoords for the window end of the line and call Update.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet;

[DefaultTranslator]
internal class CalloutToyViewModelBaseTranslator : ToyViewModelTranslator
{
    public override Type GetSupportedType()
    {
        return typeof(CalloutToyViewModelBase);
    }

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GARSALIA.GraphicsPanes.GraphicsEntitySet gfxSet)
    {
        if (obj is not CalloutToyViewModelBase vm || vm.Toy == null)
            return;

        // Null until the first visible pass creates the line; the later branches test for this.
        var gfxAnchor = (IGraphicsCalloutLeaderLine)gfxSet.GetEntity();

        var isInvalidOrNotVisible = false;
        NVector3 anchor = NVector3.Invalid;
        if (!vm.IsVisible)
            isInvalidOrNotVisible = true;
        else
        {
            anchor = vm.GetAnchor();
            if (!anchor.IsValid())
                isInvalidOrNotVisible = true;
        }

        // One path covers both a hidden view model and an invalid anchor: any existing line is
        // removed and nothing else is touched.
        if (isInvalidOrNotVisible)
        {
            if (gfxAnchor != null)
                gfxAnchor.Remove();
            return;
        }

        if (gfxAnchor == null)
        {
            // Creation-only settings: the line is not hit-testable and carries the view model as
            // UserData.
            gfxAnchor = (IGraphicsCalloutLeaderLine)gfxSet.GetOrCreateEntity(gPro.AddCalloutLeaderLine);
            gfxAnchor.HitTestable = false;
            gfxAnchor.UserData = vm;
        }
        gfxAnchor.DisplayColor = GraphicsTranslatorSetBase.PrimaryForegroundColor;
        gfxAnchor.Selected = vm.IsGraphicallySelected;
        gfxAnchor.Highlighted = vm.IsGraphicallyHighlighted;
        gfxAnchor.Frame = new NTransform(anchor);
        var s = IoC.GetInstance<UI.Interfaces.UI.IBorderHelper>().GetActualSize(TranslatorSet.Pane.AttachPoint);

        var overlayWidth = s.Width.IsNaNOrInfinity() ? 0 : s.Width;
        var overlayHeight = s.Height.IsNaNOrInfinity() ? 0 : s.Height;

        // The size is used as a divisor in GetAttachPointInWindowCoords, so a zero, NaN or
        // infinite size returns early and also skips Update.
        if (overlayWidth == 0 || overlayHeight == 0)
            return;

        gfxAnchor.WindowAttachPoint = GetAttachPointInWindowCoords(vm, overlayWidth, overlayHeight);

        gfxAnchor.Update();
    }

    /// <summary>
    /// Converts the callout box from pixels and relative offsets into pane-centred coordinates,
    /// where x and y run from -1 to 1 and y grows upward. It then returns the midpoint of the box
    /// edge that faces vm.Anchor. Example: pane 800x600, box 200x150 at relative left and top 0.25
    /// gives width 0.5, height 0.5, left -0.5, top 0.5, and centre (-0.25, 0.25).
    /// </summary>
    protected static GARSALIA.Graphics.WindowPos GetAttachPointInWindowCoords(CalloutToyViewModelBase vm, double overlayWidth, double overlayHeight)
    {
        // x, y are relative to center of the pane
        // width, height are relative to entire pane

        var calloutWidth = vm.ViewWidth / overlayWidth * 2;
        var calloutHeight = vm.ViewHeight / overlayHeight * 2;

        double calloutLeft;
        // A box at least as wide as the pane starts at 0; a box running past the right edge is
        // clamped so its right side lands at 1.
        if (vm.ViewWidth >= overlayWidth)
            calloutLeft = 0;
        else if (vm.ViewRelativeLeft + vm.ViewWidth / overlayWidth >= 1)
            calloutLeft = 1 - calloutWidth;
        else
            calloutLeft = vm.ViewRelativeLeft * 2 - 1;
        double calloutTop;
        // Relative top grows downward while y grows upward, hence the sign flip; an overflowing
        // box is clamped so its bottom lands at -1.
        if (vm.ViewHeight >= overlayHeight)
            calloutTop = 0;
        else if (vm.ViewRelativeTop + vm.ViewHeight / overlayHeight >= 1)
            calloutTop = -1 + calloutHeight;
        else
            calloutTop = -1 * (vm.ViewRelativeTop * 2 - 1);

        var calloutCenterX = calloutLeft + calloutWidth / 2;
        var calloutCenterY = calloutTop - calloutHeight / 2;

        // The sign of each offset from the box centre picks a quadrant, and comparing their sizes
        // picks whether a vertical or horizontal edge faces the anchor.
        var diffX = vm.Anchor.x - calloutCenterX;
        var diffY = vm.Anchor.y - calloutCenterY;

        double x;
        double y;
        // With the example box, an anchor at (-0.9, 0.3) gives diffX -0.65 and diffY 0.05, so
        // diffY + diffX is negative and the left edge midpoint (-0.5, 0.25) is chosen. Exact ties
        // fall to the top or bottom edge.
        if (diffX < 0)
        {
            if (diffY < 0)
            {
                if (diffX < diffY)
                {
                    x = calloutLeft;
                    y = calloutCenterY;
                }
                else
                {
                    x = calloutCenterX;
                    y = calloutTop - calloutHeight;
                }
            }
            else
            {
                if (diffY + diffX < 0)
                {
                    x = calloutLeft;
                    y = calloutCenterY;
                }
                else
                {
                    x = calloutCenterX;
                    y = calloutTop;
                }
            }
        }
        else
        {
            if (diffY < 0)
            {
                if (diffX + diffY > 0)
                {
                    x = calloutLeft + calloutWidth;
                    y = calloutCenterY;
                }
                else
                {
                    x = calloutCenterX;
                    y = calloutTop - calloutHeight;
                }
            }
            else
            {
                if (diffX > diffY)
                {
                    x = calloutLeft + calloutWidth;
                    y = calloutCenterY;
                }
                else
                {
                    x = calloutCenterX;
                    y = calloutTop;
                }
            }
        }
        return new GARSALIA.Graphics.WindowPos
        {
            x = (float)x,
            y = (float)y
        };
    }
}
