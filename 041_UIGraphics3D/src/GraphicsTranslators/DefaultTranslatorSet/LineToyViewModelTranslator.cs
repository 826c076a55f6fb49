/*
 * Draws a line view model as a line entity, using the line's frame and length, and applies the
 * common toy settings before the base translator runs and dimensions are refreshed.
 */
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using System;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
    [DefaultTranslator]
    class LineToyViewModelTranslator : PhysicalToyViewModelTranslator
    {
        public override Type GetSupportedType() => typeof(LineToyViewModel);

        public override void OnUpdateObjectRequest(object obj, int updateLevel,
            IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
        {
            var vm = (LineToyViewModel)obj;
            var lineToy = vm.Toy;
            if (!CheckPhysicalToyAndClearGfxIfNotValid(lineToy, gfxSet))
            {
                return;
            }

            var gfx = (IGraphicsLine)gfxSet.GetOrCreateEntity(gPro.AddLine);
            var lineGeom = lineToy.LineGeom;
            gfx.Frame = lineGeom.Frame;
            // Frame and length are copied in on every call, so the entity always matches the
            // current line geometry.
            gfx.Length = lineGeom.Length;

            var temp = lineGeom.Frame.GetAsRowMajorArray();
            
            GiveEntityNormalPhysicalToySettings(lineToy, vm, gfx);

            // Must be last since it's possible for the entity to be removed,
            // if we change offsets.
            GiveEntityNormalToySettings(lineToy, vm, gfx);

            gfx.Update();
            base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);

            UpdateDimensions(vm, lineToy, gPro, gfxSet);
        }
    }
}
