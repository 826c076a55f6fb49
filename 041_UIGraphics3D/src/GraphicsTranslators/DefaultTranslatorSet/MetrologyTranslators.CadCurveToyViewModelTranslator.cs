/*
 * Draws a CAD curve toy as a set of polylines, one for each inner entry of its curve elements. The
 * polylines are built only when the entity list is empty and are reused afterwards. Later updates
 * only reapply the physical and general toy settings to the existing polylines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class CadCurveToyViewModelTranslator : PhysicalToyViewModelTranslator
  {
    public override Type GetSupportedType() => typeof(CADCurveToyViewModel);

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
    {
      CADCurveToyViewModel vm = (CADCurveToyViewModel)obj;
      var toy = vm.Toy;

      // A hidden view model or an invalid toy removes all graphics, so the next visible update
      // rebuilds the polylines.
      if (!ShowAsVisible(vm) || !toy.Valid)
      {
        RemoveAllGraphics(gfxSet);
        return;
      }

      List<IGraphicsEntity> gfxCollection = gfxSet.GetOrAddEntityList();

      //actually visible
      if (!gfxCollection.Any())
      {
        int cnt = 0;
        foreach (var pair in toy.CurveElements)
          foreach (var pair2 in pair.Value)
          {
            var gfx = gPro.AddPolyLine();
            gfxCollection.Add(gfx);
            foreach (GARSALIA.Core.NVector3 p in pair2.Value) gfx.Points.Add(p);
            // UserIndex numbers the polylines 0, 1, 2 and so on, in creation order across all
            // groups.
            gfx.UserIndex = cnt++;
          }
      }

      foreach (IGraphicsEntity ent in gfxCollection)
      {
        GiveEntityNormalPhysicalToySettings(toy, vm, ent);
        GiveEntityNormalToySettings(toy, vm, ent);
        ent.Update();
      }
    }
  }
}
