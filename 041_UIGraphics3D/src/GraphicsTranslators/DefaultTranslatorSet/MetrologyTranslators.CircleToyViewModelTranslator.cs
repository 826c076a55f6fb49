/*
 * Draws a circle toy as a circle entity, using the frame and radius from its circle geometry. It
 * then applies the physical and general toy settings, runs the base translator's update, and adds
 * dimensions with labels always shown.
 */
using System;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class CircleToyViewModelTranslator : PhysicalToyViewModelTranslator
  {
    public override Type GetSupportedType() => typeof(CircleToyViewModel);

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
    {
      CircleToyViewModel vm = (CircleToyViewModel)obj;
      var toy = vm.Toy;

      // For an invalid toy, the helper clears the set and drawing stops here.
      if (!CheckPhysicalToyAndClearGfxIfNotValid(toy, gfxSet)) return;

      IGraphicsCircle gfx = (IGraphicsCircle)gfxSet.GetOrCreateEntity(gPro.AddCircle);

      Circle circle = toy.CircleGeom;
      gfx.Frame = circle.Frame;
      gfx.Radius = circle.Radius;

      GiveEntityNormalPhysicalToySettings(toy, vm, gfx);
      GiveEntityNormalToySettings(toy, vm, gfx);
      gfx.Update();

      // The base update runs only after the circle entity has been refreshed, and the dimensions
      // are updated last.
      base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);
      UpdateDimensions(vm, toy, gPro, gfxSet, true);
    }
  }
}
