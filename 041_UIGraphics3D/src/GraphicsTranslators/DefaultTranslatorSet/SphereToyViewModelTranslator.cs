/*
 * Draws a sphere toy either from its graphical mesh or as an analytic sphere entity. The styled
 * entity is updated, then the base translator and the dimension update run.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet;

[DefaultTranslator]
internal class SphereToyViewModelTranslator : PhysicalToyViewModelTranslator
{
    public override Type GetSupportedType()
    {
        return typeof(SphereToyViewModel);
    }

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GARSALIA.GraphicsPanes.GraphicsEntitySet gfxSet)
    {
        var vm = (SphereToyViewModel)obj;
        var toy = vm.Toy;

        if (!CheckPhysicalToyAndClearGfxIfNotValid(toy, gfxSet))
            return;

        IGraphicsEntity gfx;
        if (toy.GraphicalMesh != null)
        {
            gfx = GenerateMeshGraphics(toy, gPro, gfxSet);
        }
        else
        {
            var gfxSphere = (IGraphicsSphere)gfxSet.GetOrCreateEntity(gPro.AddSphere);

            var sphereGeom = toy.SphereGeom;
            gfxSphere.Frame = new NTransform(sphereGeom.Frame);
            gfxSphere.Radius = sphereGeom.Radius;
            // A sphere extracted from CAD is drawn 0.015 smaller when its normals point inward and
            // 0.015 larger otherwise. For example, radius 10 with outward normals is drawn at
            // 10.015.
            if (toy.WasExtractedFromCad)
            {
                gfxSphere.Radius += sphereGeom.InwardPositiveNormals ? -0.015 : 0.015;
            }

            gfx = gfxSphere;
        }

        GiveEntityNormalPhysicalToySettings(toy, vm, gfx);
        GiveEntityNormalToySettings(toy, vm, gfx);
        gfx.Update();

        base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);
        UpdateDimensions(vm, toy, gPro, gfxSet, true);
    }
}
