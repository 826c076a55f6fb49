/*
 * Shows a CAD feature toy as one mesh entity, filled from the toy's graphical mesh when the entity
 * is first created. An invalid toy, a hidden view model or a missing mesh removes the entity and
 * clears the set.
 */
using System;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class CadFeatureToyViewModelTranslator : PhysicalToyViewModelTranslator
  {
    public override Type GetSupportedType() => typeof(CADFeatureToyViewModel);

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
    {
      CADFeatureToyViewModel vm = (CADFeatureToyViewModel)obj;
      var toy = vm.Toy;
      var mesh = toy.GraphicalMesh;

      IGraphicsMesh gfx = (IGraphicsMesh)gfxSet.GetEntity();
      if (!toy.Valid || !ShowAsVisible(vm) || mesh == null)
      {
        gfx?.Remove();
        gfxSet.Clear();
        return;
      }
      if (gfx == null)
      {
        gfx = (IGraphicsMesh)gfxSet.GetOrCreateEntity(gPro.AddMesh);
        // The mesh is assigned only on creation, so later updates keep the mesh already set and
        // only refresh the toy settings.
        gfx.SetMesh(mesh);
      }
      GiveEntityNormalPhysicalToySettings(toy, vm, gfx);
      GiveEntityNormalToySettings(toy, vm, gfx);
      gfx.Update();
    }
  }
}
