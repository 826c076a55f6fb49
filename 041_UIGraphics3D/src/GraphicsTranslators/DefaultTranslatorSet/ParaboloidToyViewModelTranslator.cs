/*
 * Draws a paraboloid toy either from its graphical mesh or as an analytic paraboloid entity.
 * Whichever entity results then gets the shared physical-toy and toy styling and is updated. After
 * that the base translator runs, followed by the dimension update.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet;

[DefaultTranslator]
internal class ParaboloidToyViewModelTranslator : PhysicalToyViewModelTranslator
{
    public override Type GetSupportedType()
    {
        return typeof(ParaboloidToyViewModel);
    }

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GARSALIA.GraphicsPanes.GraphicsEntitySet gfxSet)
    {
        var vm = (ParaboloidToyViewModel)obj;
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
            var gfxParaboloid = (IGraphicsParaboloid)gfxSet.GetOrCreateEntity(gPro.AddParaboloid);

            var paraboloidGeom = toy.ParaboloidGeom;
            gfxParaboloid.Frame = paraboloidGeom.Frame;
            gfxParaboloid.Length = toy.Length;
            // K is four times the focal length, so a focal length of 25 gives K 100.
            gfxParaboloid.K = paraboloidGeom.FocalLength * 4;
            // The analytic paraboloid is a full 360-degree revolution with zero wall thickness.
            gfxParaboloid.ThetaSpan = 360;
            gfxParaboloid.ThetaStart = 0;
            gfxParaboloid.WallThickness = 0;

            gfx = gfxParaboloid;
        }

        GiveEntityNormalPhysicalToySettings(toy, vm, gfx);
        GiveEntityNormalToySettings(toy, vm, gfx);
        gfx.Update();

        base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);
        UpdateDimensions(vm, toy, gPro, gfxSet, true);
    }
}
