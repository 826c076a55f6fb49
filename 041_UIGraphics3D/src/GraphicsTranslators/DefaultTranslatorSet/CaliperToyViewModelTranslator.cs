/*
 * Lists the caliper toy view model as a supported type and takes all of its drawing behaviour from
 * the physical toy translator.
 */
using System;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class CaliperToyViewModelTranslator : PhysicalToyViewModelTranslator
  {
    public override Type GetSupportedType() => typeof(CaliperToyViewModel);
  }
}
