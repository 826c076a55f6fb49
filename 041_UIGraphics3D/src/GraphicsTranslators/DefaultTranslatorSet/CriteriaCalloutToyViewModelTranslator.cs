/*
 * Registers CriteriaCalloutViewModel with the default set, reusing
 * PointReducibleCalloutToyViewModelTranslator's drawing unchanged.
 */
using UI.BusinessLogic.ViewModels.Toys;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet;

[DefaultTranslator]
internal class CriteriaCalloutToyViewModelTranslator : PointReducibleCalloutToyViewModelTranslator
{
    public override Type GetSupportedType()
    {
        return typeof(CriteriaCalloutViewModel);
    }
}
