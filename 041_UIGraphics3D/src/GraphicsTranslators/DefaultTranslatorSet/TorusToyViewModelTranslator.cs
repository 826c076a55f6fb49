/*
 * Draws a torus toy either from its graphical mesh or as an analytic torus entity with the
 * geometry's frame and major and minor radii. Styling and Update follow, then the base translator
 * and the dimension update.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet;

[DefaultTranslator]
internal class TorusToyViewModelTranslator : PhysicalToyViewModelTranslator
{
    public override Type GetSupportedType()
    {
        return typeof(TorusToyViewModel);
    }

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GARSALIA.GraphicsPanes.GraphicsEntitySet gfxSet)
    {
        var vm = (TorusToyViewModel)obj;
        var toy = vm.Toy;

        // An invalid toy has its graphics cleared by the helper, and nothing here is drawn.
        if (!CheckPhysicalToyAndClearGfxIfNotValid(toy, gfxSet))
            return;

        IGraphicsEntity gfx;
        if (toy.GraphicalMesh != null)
        {
            gfx = GenerateMeshGraphics(toy, gPro, gfxSet);
        }
        else
        {
            // The single analytic torus entity is created on the first pass and reused afterwards.
            var gfxTorus = (IGraphicsTorus)gfxSet.GetOrCreateEntity(gPro.AddTorus);

            var torusGeom = toy.TorusGeom;
            gfxTorus.Frame = torusGeom.Frame;
            gfxTorus.MajorRadius = torusGeom.MajorRadius;
            gfxTorus.MinorRadius = torusGeom.MinorRadius;

            gfx = gfxTorus;
        }

        GiveEntityNormalPhysicalToySettings(toy, vm, gfx);
        GiveEntityNormalToySettings(toy, vm, gfx);
        gfx.Update();

        base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);
        UpdateDimensions(vm, toy, gPro, gfxSet, true);
    }
}
