/*
 * Draws a CAD toy as one CAD model entity and decides how its colours are set. The entity is
 * created on the first update with the toy's model and with edges shown. Each update then
 * refreshes its frame, PMI display setting, general toy settings, and selected and highlighted
 * entity paths. A one-shot autoscale flag on the view model triggers a single autoscale of this
 * entity and is then reset.
 */
using System;
using System.Drawing;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Settings;
using UI.Settings.Base;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class CadToyViewModelTranslator : PhysicalToyViewModelTranslator
  {
    public override Type GetSupportedType() => typeof(CadToyViewModel);

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
    {
      CadToyViewModel vm = (CadToyViewModel)obj;
      CADToy toy = vm.Toy;
      IGraphicsCADModel gfx = (IGraphicsCADModel)gfxSet.GetEntity();
      // The model is assigned only when the entity is created, so the model stays as first set for
      // as long as the entity exists.
      if (gfx == null)
      {
        gfx = (IGraphicsCADModel)gfxSet.GetOrCreateEntity(gPro.AddCADModel);
        gfx.CADModel = toy.Model;
        gfx.SuppressEdges = false;
      }

      gfx.Frame = toy.Transform;
      gfx.ShowPMI = OverwriteSettingsProfile<ApplicationSettings>.Instance.ShowPmi;
      GiveEntityNormalToySettings(toy, vm, gfx);
      gfx.SetSelectedAndHighlightedEntities(vm.SelectedEntityPaths, vm.HighlightedEntityPaths);
      gfx.Update();

      if (vm.OneShotAutoscale)
      {
        gPro.Autoscale(new System.Collections.Generic.List<IGraphicsEntity> { gfx });
        // Resetting the flag after autoscaling stops later updates from rescaling the view again.
        vm.OneShotAutoscale = false;
      }
    }

    protected override void SetColorOnGraphics(Toy toy, IGraphicsEntity gfx, IToyViewModel vm)
    {
      IGraphicsCADModel cad = (IGraphicsCADModel)gfx;
      // In special-colour mode, the toy's alpha is kept but the RGB comes from the default colour
      // for this toy type. For example, alpha 128 with a grey default gives a semi-transparent
      // grey.
      if (((CadToyViewModel)vm).UsingSpecialColor)
      {
        Color defaultCadColor = OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultColors.GetDefaultColorForToyType(toy.GetType(), PaneVm.InDrawing);
        cad.DisplayColor = Color.FromArgb(((IObjectColor)toy).ObjectColor.A, defaultCadColor);
      }
      else
      {
        cad.DisplayColor = ((IObjectColor)toy).ObjectColor;
      }

      //if the object is not transparent we use a different face color on
      //the back side for easy differentiation between interior and exterior parts
      cad.UseBackFaceColor = cad.DisplayColor.A == 255;
      if (cad.UseBackFaceColor)
      {
        cad.BackFaceColor = Color.FromArgb(255, OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultColors.GetDefaultColorForToyType(typeof(DefaultColors.CadBackfaceColorProxy), PaneVm.InDrawing));
      }
      // The RGB override is turned on only when the toy's own object colour is used.
      cad.OverrideColorRGB = !((CadToyViewModel)vm).UsingSpecialColor;
    }
  }
}
