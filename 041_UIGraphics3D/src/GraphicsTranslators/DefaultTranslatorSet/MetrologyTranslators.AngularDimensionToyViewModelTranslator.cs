/*
 * Draws an angular dimension toy only through the shared dimension update, passing along the view
 * model's label flag. No geometry entity of its own is created here.
 */
using System;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class AngularDimensionToyViewModelTranslator : PhysicalToyViewModelTranslator
  {
    public override Type GetSupportedType() => typeof(AngularDimensionToyViewModel);

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
    {
      AngularDimensionToyViewModel vm = (AngularDimensionToyViewModel)obj;
      AngularDimensionToy toy = vm.Toy;
      // When the view model has no toy, existing graphics are left untouched rather than cleared.
      if (toy == null) return;

      UpdateDimensions(vm, toy, gPro, gfxSet, vm.ShowLabel);
    }
  }
}
