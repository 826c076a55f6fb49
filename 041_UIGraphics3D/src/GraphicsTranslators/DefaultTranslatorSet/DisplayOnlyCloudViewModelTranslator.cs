/*
 * Draws a display-only cloud view model as a single point cloud entity, and removes that entity
 * when the view model should not be shown. The entity is created once and reused, and its points
 * are cleared and reloaded from the view model on every update. Colour, basic settings, selection,
 * point size and frame are then refreshed in that order. Deemphasis paints the cloud a fixed dark
 * grey unless the override is explicitly false.
 */
using System;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Data.Data;
using UI.Settings;
using UI.Settings.Base;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class DisplayOnlyCloudViewModelTranslator : PhysicalToyViewModelTranslator
  {
    public override Type GetSupportedType() => typeof(DisplayOnlyCloudViewModel);

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
    {
      // Both casts are direct, so an object or stored entity of another type throws here.
      var vm = (DisplayOnlyCloudViewModel)obj;
      var gfxPoints = (IGraphicsPointCloud)gfxSet.GetEntity();

      if (!ShowAsVisible(vm))
      {
        gfxPoints?.Remove();
        gfxSet.Clear();
        return;
      }

      if (gfxPoints == null)
      {
        // Marker type, size units and user data are set only when the entity is created.
        gfxPoints = (IGraphicsPointCloud)gfxSet.GetOrCreateEntity(gPro.AddPointCloud);
        gfxPoints.UserData = vm;
        gfxPoints.PointMarker = CloudPointMarkerType.Point;
        gfxPoints.PointSizeUnits = CloudPointSizeUnits.Screen;
      }

      gfxPoints.Clear();
      gfxPoints.Add(vm.Points);

      // A non-null override on the translator set takes precedence, and otherwise the view model's
      // own graphical state is used.
      bool isSelected = TranslatorSet.SelectedOverride ?? vm.IsGraphicallySelected;
      bool isHighlighed = TranslatorSet.HighlightedOverride ?? vm.IsGraphicallyHighlighted;

      // While the cloud is selected or highlighted, the display colour is left unchanged.
      // Otherwise, uncolored mode keeps the view model's alpha but uses mid grey 128,128,128.
      if (!isSelected && !isHighlighed)
      {
        var colorization = DesiredColorizationMode(vm.Facade, vm.Toy as GARSALIA.Core.IRegionalValues, vm);
        gfxPoints.DisplayColor = colorization == ColorizationMode.Uncolored ? System.Drawing.Color.FromArgb(vm.Color.A, 128, 128, 128) : vm.Color;
      }

      GfxUpdateInfo info = GetBasicEntitySettings(vm.Toy, vm);
      UpdateGfxFromInfo(gfxPoints, in info, false, false, gfxPoints.DisplayColor);

      // The OR keeps any selected state already applied by the basic settings.
      gfxPoints.Selected |= isSelected;

      // For example, a render size of 2 with a multiplier of 1.5 gives a point size of 3.
      gfxPoints.PointSize = vm.RenderSize * OverwriteSettingsProfile<ApplicationSettings>.Instance.CloudPointSizeMultiplier;

      gfxPoints.Frame = vm.Frame;
      gfxPoints.Update();
    }

    protected override void DeemphasizeGraphicsEntity(IGraphicsEntity gfx, bool forPrompting)
    {
      // Only an explicit false skips deemphasis. A null or true override both apply the grey.
      if (TranslatorSet.IsDeemphasizedOverride == false) return;
      gfx.DisplayColor = System.Drawing.Color.FromArgb(255, 100, 100, 100);
    }
  }
}
