/*
 * Draws a linear dimension toy by passing it straight to the dimension drawing, with the view
 * model's label setting.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using System;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
    [DefaultTranslator]
    class LinearDimensionToyViewModelTranslator : PhysicalToyViewModelTranslator
    {
        public override Type GetSupportedType() => typeof(LinearDimensionToyViewModel);

        public override void OnUpdateObjectRequest(object obj, int updateLevel,
            IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
        {
            var vm = (LinearDimensionToyViewModel)obj;
            LinearDimensionToy linearDimensionToy = vm.Toy;
            // A missing toy ends the call without drawing or clearing anything.
            if (linearDimensionToy is null)
            {
                return;
            }
            // We cannot do some clearance checks here because dimensions do not explicitly implement IPhysicalToy.
            UpdateDimensions(vm, linearDimensionToy, gPro, gfxSet, vm.ShowLabel);
        }
    }
}
