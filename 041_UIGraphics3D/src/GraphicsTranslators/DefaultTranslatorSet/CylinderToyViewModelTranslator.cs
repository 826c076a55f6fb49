/*
 * Draws a cylinder view model either as its graphical mesh, when one exists, or as a parametric
 * cylinder built from its frame, radius and length. After common toy settings are applied, the
 * entity is updated and the base translator and dimensions follow.
 */
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using System;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
    [DefaultTranslator]
    class CylinderToyViewModelTranslator : PhysicalToyViewModelTranslator
    {
        public override Type GetSupportedType() => typeof(CylinderToyViewModel);

        public override void OnUpdateObjectRequest(object obj, int updateLevel,
            IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
        {
            var vm = (CylinderToyViewModel)obj;
            var cylinderToy = vm.Toy;

            if (!CheckPhysicalToyAndClearGfxIfNotValid(cylinderToy, gfxSet))
            {
                return;
            }

            IGraphicsEntity gfxEntity;
            // A present graphical mesh takes priority, and the parametric cylinder is used only
            // when the mesh is null.
            if (cylinderToy.GraphicalMesh != null)
            {
                gfxEntity = GenerateMeshGraphics(cylinderToy, gPro, gfxSet);
            }
            else
            {
                var gfxCyl = (IGraphicsCylinder)gfxSet.GetOrCreateEntity(gPro.AddCylinder);
                var cylinderGeom = cylinderToy.CylinderGeom;
                gfxCyl.Frame = new(cylinderGeom.Frame);
                gfxCyl.Radius = cylinderGeom.Radius;
                gfxCyl.Length = cylinderGeom.Length;

                if (cylinderToy.WasExtractedFromCad)
                {
                    // Radii extracted from CAD shift by 0.015 toward the normal side. For example,
                    // a radius of 10 becomes 9.985 with inward-positive normals and 10.015
                    // otherwise.
                    gfxCyl.Radius += cylinderGeom.InwardPositiveNormals ? -0.015 : 0.015;
                }

                gfxEntity = gfxCyl;
            }

            GiveEntityNormalPhysicalToySettings(cylinderToy, vm, gfxEntity);

            // Must be last since it's possible for the entity to be removed,
            // if we change offsets.
            GiveEntityNormalToySettings(cylinderToy, vm, gfxEntity);

            gfxEntity.Update();
            base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);

            // Dimensions are refreshed after the entity and the base translator have been updated.
            UpdateDimensions(vm, cylinderToy, gPro, gfxSet);
        }
    }
}
