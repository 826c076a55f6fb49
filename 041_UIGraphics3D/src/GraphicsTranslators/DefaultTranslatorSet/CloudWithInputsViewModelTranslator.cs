/*
 * Reuses the whole cloud update path for CloudWithInputsViewModel, changing only the supported
 * type.
 */
using System;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
    [DefaultTranslator]
    class CloudWithInputsViewModelTranslator : CloudViewModelTranslator
    {
        public override Type GetSupportedType() => typeof(CloudWithInputsViewModel);
    }
}
