/*
 * Shows a graphical point marker as a fuchsia arrow point at the marker's position, reusing the
 * set's point entity if one already exists. The marker is drawn on top and excluded from hit
 * testing.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.Graphics3D.ViewModels;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class GraphicalPointMarkerTranslator : GraphicsTranslatorBase
  {
    public override Type GetSupportedType() => typeof(GraphicalPointMarker);

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
    {
      GraphicalPointMarker vm = obj as GraphicalPointMarker;
      if (vm == null) return;

      var gfxMarker = gfxSet.GetOrCreateEntity(gPro.AddPoint) as IGraphicsPoint;
      gfxMarker.PointMarkerType = PointMarkerType.ArrowMarker;
      gfxMarker.UserData = vm;
      gfxMarker.HitTestable = false;
      gfxMarker.AlwaysOnTop = true;
      gfxMarker.DisplayColor = System.Drawing.Color.Fuchsia;
      // The frame is rebuilt from the marker's point on every update, so the arrow follows the
      // point when it moves.
      gfxMarker.Frame = new NTransform(vm.Point);
      gfxMarker.Update();
    }
  }
}
