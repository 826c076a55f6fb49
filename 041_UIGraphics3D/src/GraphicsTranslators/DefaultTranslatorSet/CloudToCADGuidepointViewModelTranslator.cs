/*
 * Lists the guidepoint view model as a supported type and leaves the base translator's update
 * behaviour unchanged.
 */
using System;
using UI.Graphics3D.ViewModels;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
  [DefaultTranslator]
  internal class CloudToCADGuidepointViewModelTranslator : GraphicsTranslatorBase
  {
    public override Type GetSupportedType() => typeof(CloudToCADGuidepointViewModel);
  }
}
