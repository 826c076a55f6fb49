/*
 * Draws point-like toys as a marker at the toy's point, plus an optional text label beside it. The
 * marker type comes from the virtual GetPointMarkerType and is applied only when the marker is
 * first created. The label copies the marker's colour and visibility after the shared styling has
 * set them. PointToyViewModelTranslator switches the marker to a sphere and replaces the colouring
 * with point-group and special-colour rules. Subclasses such as the target translator inherit this
 * colouring.
 */
using System.Drawing;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Settings;
using UI.Settings.Base;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet;

[DefaultTranslator]
internal class PointToyBaseViewModelTranslator : PhysicalToyViewModelTranslator
{
    public override Type GetSupportedType()
    {
        return typeof(PointToyBaseViewModel);
    }

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GARSALIA.GraphicsPanes.GraphicsEntitySet gfxSet)
    {
        var vm = (PointToyBaseViewModel)obj;
        var toy = vm.Toy;

        if (!CheckPhysicalToyAndClearGfxIfNotValid(toy, gfxSet))
            return;

        var gfxPoint = (IGraphicsPoint)gfxSet.GetEntity((int)EntityIDPoint.Point);
        // The marker type is set only at creation, so it stays fixed for that entity's lifetime.
        if (gfxPoint == null)
        {
            gfxPoint = (IGraphicsPoint)gfxSet.GetOrCreateEntity((int)EntityIDPoint.Point, gPro.AddPoint);
            gfxPoint.PointMarkerType = GetPointMarkerType();
        }
        gfxPoint.Frame = new NTransform(toy.Point);

        GiveEntityNormalPhysicalToySettings(toy, vm, gfxPoint);
        GiveEntityNormalToySettings(toy, vm, gfxPoint);
        gfxPoint.Update();

        var gfxText = (IGraphicsText)gfxSet.GetEntity((int)EntityIDPoint.Label);
        // The label follows a pane-wide setting; turning it off removes the label and clears its
        // slot so it is recreated later.
        if (PaneVm.GraphicSettings.DrawPointLabels)
        {
            if (gfxText == null)
            {
                // Creation-only label settings: it is drawn as an overlay, sized in world units,
                // left aligned, not hit-testable, and displaced -1 in Z.
                gfxText = (IGraphicsText)gfxSet.GetOrCreateEntity((int)EntityIDPoint.Label, gPro.AddText);
                gfxText.Font = "Sans Serif";
                gfxText.SizeUnits = TextSizeUnits.WorldUnits;
                gfxText.Alignment = TextAlignmentType.Left;
                gfxText.Overlay = true;
                gfxText.ZDisplacement = -1;
                gfxText.HitTestable = false;
            }
            // The text size is re-read from application settings on every pass, so setting changes
            // take effect on the next update.
            gfxText.Size = OverwriteSettingsProfile<ApplicationSettings>.Instance.PointLabelTextSize;
            gfxText.Frame = new NTransform(toy.Point);
            // The left-aligned text starts at the marker's own position, and the leading space
            // separates it from the marker.
            gfxText.Text = " " + toy.Name;
            gfxText.DisplayColor = gfxPoint.DisplayColor;
            gfxText.Visible = gfxPoint.Visible;
            // Translator-set overrides take precedence over the view model; highlight is also
            // shown when the point is the graphical context.
            gfxText.Selected = TranslatorSet.SelectedOverride ?? vm.IsGraphicallySelected;
            gfxText.Highlighted = TranslatorSet.HighlightedOverride ?? (vm.IsGraphicallyHighlighted || vm.IsGraphicalContext);
            gfxText.Update();
        }
        else if (gfxText != null)
        {
            gfxText.Remove();
            gfxSet.SetEntity((int)EntityIDPoint.Label, null);
        }
    }

    /// <summary>
    /// Default marker type; subclasses override it to pick a different marker.
    /// </summary>
    protected virtual PointMarkerType GetPointMarkerType()
    {
        return PointMarkerType.PrecisePoint;
    }

    private enum EntityIDPoint
    {
        Point,
        Label
    }
}

[DefaultTranslator]
internal class PointToyViewModelTranslator : PointToyBaseViewModelTranslator
{
    public override Type GetSupportedType()
    {
        return typeof(PointToyViewModel);
    }

    protected override PointMarkerType GetPointMarkerType()
    {
        return PointMarkerType.Sphere;
    }

    /// <summary>
    /// Colour precedence: a point in a group takes the group's colour, replaced by the point-group
    /// type default when the group's view model uses a special colour. Otherwise the toy's own
    /// colour applies, replaced by the point-toy default when its view model uses a special colour.
    /// Either replacement keeps the alpha already set.
    /// </summary>
    protected override void SetColorOnGraphics(Toy toy, IGraphicsEntity gfx, IToyViewModel vm)
    {
        var p = ((PointToy)toy).GetPointGroup();
        if (p != null)
        {
            gfx.DisplayColor = p.ObjectColor;
            // because it's set at the point level, need to override here if the point group is using a special color
            if (((PointGroupToyViewModel)vm.Facade.ViewModelManager.ViewModelForToy(p))?.UsingSpecialColor ?? false)
                gfx.DisplayColor = Color.FromArgb(gfx.DisplayColor.A, OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultColors.GetDefaultColorForToyType(typeof(PointGroupToy), PaneVm.InDrawing));
        }
        else
        {
            // Without a point group, the toy itself must implement IObjectColor or this cast
            // throws.
            gfx.DisplayColor = ((IObjectColor)toy).ObjectColor;
            if (vm is PointToyViewModel ptvm)
            {
                if (ptvm.UsingSpecialColor)
                    gfx.DisplayColor = Color.FromArgb(gfx.DisplayColor.A, OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultColors.GetDefaultColorForToyType(typeof(PointToy), PaneVm.InDrawing));
            }
            else if (vm is PointToyBaseViewModel bptvm &&          // is not "Point" because using this for targets too!
                     bptvm.UsingSpecialColor)
            {
                gfx.DisplayColor = Color.FromArgb(gfx.DisplayColor.A, OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultColors.GetDefaultColorForToyType(typeof(PointToy), PaneVm.InDrawing));
            }
        }
    }
}
