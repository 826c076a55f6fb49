/*
 * Targets reuse the point translator, including its label and point-group colouring, changing only
 * the marker type.
 */
using GARSALIA.Graphics;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;


namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet;

[DefaultTranslator]
internal class TargetToyViewModelTranslator : PointToyViewModelTranslator
{
    public override Type GetSupportedType()
    {
        return typeof(TargetToyViewModel);
    }

    protected override PointMarkerType GetPointMarkerType()
    {
        return PointMarkerType.Target;
    }

    /// <summary>
    /// This id of 300 differs from the base class's Point and Label ids, 0 and 1.
    /// </summary>
    private enum EntityIDTarget
    {
        LineOfSight = 300
    }
}
