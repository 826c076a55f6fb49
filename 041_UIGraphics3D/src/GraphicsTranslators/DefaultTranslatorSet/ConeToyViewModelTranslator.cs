/*
 * Registers ConeToyViewModel with the default translator set, and leaves all drawing to the
 * physical-toy base translator.
 */
using System;
using GARSALIA.Graphics;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
    [DefaultTranslator]
    class ConeToyViewModelTranslator : PhysicalToyViewModelTranslator
    {
        public override Type GetSupportedType() => typeof(ConeToyViewModel);
    }
}
