/*
 * Draws an ellipse view model as an ellipse entity that copies its frame and both axes. Common toy
 * settings are applied before the entity update, followed by the base translator and dimensions.
 */
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using System;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
    [DefaultTranslator]
    class EllipseToyViewModelTranslator : PhysicalToyViewModelTranslator
    {
        public override Type GetSupportedType() => typeof(EllipseToyViewModel);

        public override void OnUpdateObjectRequest(object obj, int updateLevel,
            IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
        {
            var vm = (EllipseToyViewModel)obj;
            var ellipseToy = vm.Toy;
            if (!CheckPhysicalToyAndClearGfxIfNotValid(ellipseToy, gfxSet))
            {
                return;
            }

            var gfx = (IGraphicsEllipse)gfxSet.GetOrCreateEntity(gPro.AddEllipse);
            var ellipseGeom = ellipseToy.EllipseGeom;
            // Each geometry value is copied in on every update, so the entity always reflects the
            // ellipse's current shape.
            gfx.Frame = ellipseGeom.Frame;
            gfx.MajorAxis = ellipseGeom.MajorAxis;
            gfx.MinorAxis = ellipseGeom.MinorAxis;

            GiveEntityNormalPhysicalToySettings(ellipseToy, vm, gfx);

            // Must be last since it's possible for the entity to be removed,
            // if we change offsets.
            GiveEntityNormalToySettings(ellipseToy, vm, gfx);

            gfx.Update();
            base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);

            UpdateDimensions(vm, ellipseToy, gPro, gfxSet);
        }
    }
}
