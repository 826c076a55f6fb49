/*
 * Draws a frame view model as a frame entity, with its pose and display size, and applies the
 * common toy settings before the base translator runs.
 */
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using System;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
    [DefaultTranslator]
    class FrameToyViewModelTranslator : PhysicalToyViewModelTranslator
    {
        public override Type GetSupportedType() => typeof(FrameToyViewModel);

        public override void OnUpdateObjectRequest(object obj, int updateLevel,
            IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
        {
            var vm = (FrameToyViewModel)obj;
            var frameToy = vm.Toy;
            if (!CheckPhysicalToyAndClearGfxIfNotValid(frameToy, gfxSet))
            {
                return;
            }

            // Only the frame toy that the building's converter reports as the working frame is
            // drawn as active.
            var isWorkingFrame = vm.Facade.Building.Converter.WorkingFrameToy == frameToy;

            var gfx = (IGraphicsFrame)gfxSet.GetOrCreateEntity(gPro.AddFrame);
            gfx.Frame = frameToy.Frame;
            gfx.Active = isWorkingFrame;
            gfx.Size = vm.FrameSize;

            GiveEntityNormalPhysicalToySettings(frameToy, vm, gfx);

            // Must be last since it's possible for the entity to be removed,
            // if we change offsets.
            GiveEntityNormalToySettings(frameToy, vm, gfx);

            gfx.Update();
            base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);
        }
    }
}
