/*
 * Draws a slot toy as a single slot entity that is reused on every pass, setting its frame, shape,
 * length and width from the toy's slot geometry. The shared styling, Update, the base translator
 * and the dimension update then follow in that order.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet;

[DefaultTranslator]
internal class SlotToyViewModelTranslator : PhysicalToyViewModelTranslator
{
    public override Type GetSupportedType()
    {
        return typeof(SlotToyViewModel);
    }

    public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GARSALIA.GraphicsPanes.GraphicsEntitySet gfxSet)
    {
        var vm = (SlotToyViewModel)obj;
        var toy = vm.Toy;

        if (!CheckPhysicalToyAndClearGfxIfNotValid(toy, gfxSet))
            return;

        var gfxSlot = (IGraphicsSlot)gfxSet.GetOrCreateEntity(gPro.AddSlot);

        var slotToyGeom = toy.SlotGeom;
        gfxSlot.Frame = slotToyGeom.Frame;
        // The geometry's slot type is cast directly to SlotShape, which relies on the two enums
        // sharing values.
        gfxSlot.Shape = (SlotShape)toy.SlotGeom.SlotType;
        gfxSlot.Length = toy.SlotGeom.Length;
        gfxSlot.Width = toy.SlotGeom.Width;

        GiveEntityNormalPhysicalToySettings(toy, vm, gfxSlot);
        GiveEntityNormalToySettings(toy, vm, gfxSlot);
        gfxSlot.Update();

        base.OnUpdateObjectRequest(obj, updateLevel, gPro, gfxSet);
        UpdateDimensions(vm, toy, gPro, gfxSet, true);
    }
}
