/*
 * Adapts a three-component vector action parameter for editing. A CoordinateValue control reads
 * the vector and routes each user edit through HandleCoordinateValueChanged into the parameter
 * before notifying the parent. A ButtonValue shows the same three texts as a compact label. The
 * vector captured at construction drives Cancel and PendingChanges, while default tracking is
 * switched off. The perimeter and polyline wrappers build one of these for each point.
 */
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Instruments;
using GARSALIA.Fitting.Geometry;
using UI.Interfaces.Commands.Base;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;

namespace UI.BusinessLogic.Bindables.Instruments;
public class ActionParamNVectorWrapper : ActionParameterWrapper<IActionParamNVector>
{
    private CoordinateValue _displayProperty;

    private readonly NVector3 _startingValue;

    public ActionParamNVectorWrapper(IFacade facade, IActionParamNVector actionParameter)
        : base(facade, actionParameter)
    {
        _startingValue = actionParameter.value;
    }

    [Refreshable]
    public CoordinateValue DisplayProperty =>
    _displayProperty ??= new CoordinateValue(() => _facade, () => Label, DisplayPropertyTooltip.None, ActionParameter.isReadOnly)
        {
            DataSource = () => ActionParameter.value,
            CommandWhenChanged = value =>
            {
                HandleCoordinateValueChanged(value);
                return null;
            }
        };

    /// <summary>
    /// Joins the three component texts with comma and space, e.g. "(1, 2, 3)".
    /// </summary>
    public string DisplayLabel => $"({DisplayProperty.BindableText}, {DisplayProperty.BindableText2}, {DisplayProperty.BindableText3})";

    private ButtonValue _displayValue;
    /// <summary>
    /// The button caption joins the three texts without spaces, e.g. "(1,2,3)". Clicking it does
    /// nothing, and it is always visible.
    /// </summary>
    [Refreshable]
    public ButtonValue DisplayValue =>
        _displayValue ??= new ButtonValue(
            () => $"({DisplayProperty.BindableText},{DisplayProperty.BindableText2},{DisplayProperty.BindableText3})",
            () => null,
            tooltip: DisplayPropertyTooltip.None,
            horizontalAlignment: HorizontalAlignment.Center)
        {
            OnUserClicked = () => default,
            VisibilityCheck = () => true
        };

    public override object ExposedParameterValue => DisplayProperty;

    public override bool OtherThanDefault => false;

    public override void SetToDefault()
    {
    }
    protected override void Cancel()
    {
        ActionParameter.value = _startingValue;
    }
    public override bool PendingChanges
    {
        get
        {
            var o = _startingValue;
            var n = ActionParameter.value;
            // Uses a 1e-14 tolerance rather than exact equality, so tiny floating-point drift from
            // the starting vector is not reported as a pending change.
            return !o.IsEqualWithinTolerance(ref n, 1e-14);
        }
    }

    /// <summary>
    /// A null flag counts as valid. Only a component whose invalid flag is exactly true fails the
    /// check.
    /// </summary>
    public override bool IsValid => 
    DisplayProperty?.DisplayValueIsInvalid != true && 
    DisplayProperty?.DisplayValueIsInvalid2 != true && 
    DisplayProperty?.DisplayValueIsInvalid3 != true;

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        // DisplayLabel has no notifier of its own, so it is raised here after each refresh to keep
        // the bound text in step with the vector.
        RaisePropertyChanged(nameof(DisplayLabel));
    }

    private void HandleCoordinateValueChanged(NVector3 value)
    {
        ActionParameter.value = value;
        UpdateParent();
    }
}
