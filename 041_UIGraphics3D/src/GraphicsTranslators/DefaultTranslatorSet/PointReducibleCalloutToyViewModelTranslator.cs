/*
 * Reuses the callout base translator's drawing for point-reducible callout view models and
 * declares only the supported type.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet; 

[DefaultTranslator]
class PointReducibleCalloutToyViewModelTranslator : CalloutToyViewModelBaseTranslator {


    public override Type GetSupportedType() {
        return typeof(PointReducibleCalloutViewModel);
    }
}
