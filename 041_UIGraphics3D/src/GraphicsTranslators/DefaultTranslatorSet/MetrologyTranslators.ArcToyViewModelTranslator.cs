/*
 * Draws an arc toy as an arc entity built from the toy's arc geometry. It then applies the
 * physical and general toy settings, runs the base translator's update, and adds dimensions with
 * labels always on.
 */
using System;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class ArcToyViewModelTranslator : PhysicalToyViewModelTranslator
  {
    public override Type GetSupportedType() => typeof(ArcToyViewModel);

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
    {
      ArcToyViewModel vm = (ArcToyViewModel)obj;
      var toy = vm.Toy;

      // For an invalid toy, the helper clears the set and nothing further is drawn.
      if (!CheckPhysicalToyAndClearGfxIfNotValid(toy, gfxSet)) return;

      IGraphicsArc gfx = (IGraphicsArc)gfxSet.GetOrCreateEntity(gPro.AddArc);

      Arc arc = toy.ArcGeom;
      gfx.Frame = arc.Frame;
      // The arc runs from angle 0 to its span in degrees within its own frame, so a 90-degree span
      // gives a quarter arc. The radius comes from the toy rather than from the arc geometry.
      gfx.AngleStart = 0;
      gfx.AngleEnd = arc.SpanDeg;
      gfx.DrawArrows = false;
      gfx.Radius = toy.Radius;

      GiveEntityNormalPhysicalToySettings(toy, vm, gfx);
      GiveEntityNormalToySettings(toy, vm, gfx);
      gfx.Update();

      base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);
      UpdateDimensions(vm, toy, gPro, gfxSet, true);
    }
  }
}
