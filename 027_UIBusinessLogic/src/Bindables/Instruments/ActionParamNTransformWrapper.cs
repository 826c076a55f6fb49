/*
 * Adapts a transform action parameter for editing through a TransformValue control. The control
 * reads the parameter's value and pushes each user change into it via
 * HandleCoordinateValueChanged, which then notifies the parent. The value captured at construction
 * backs Cancel and the tolerance-based PendingChanges check. Defaults are not tracked, so
 * OtherThanDefault stays false and SetToDefault does nothing.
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
public class ActionParamNTransformWrapper : ActionParameterWrapper<ActionParamNTransform>
{
    private TransformValue _displayProperty;

    private readonly NTransform _startingValue;

    public ActionParamNTransformWrapper(IFacade facade, ActionParamNTransform actionParameter)
        : base(facade, actionParameter)
    {
        _startingValue = ActionParameter.value;
    }

    [Refreshable]
    public TransformValue DisplayProperty =>
    _displayProperty ??= new TransformValue(() => _facade, () => Label, DisplayPropertyTooltip.None, true, ActionParameter.isReadOnly)
        {
            DataSource = () => ActionParameter.value,
            CommandWhenChanged = value =>
            {
                // Returning null means no follow-up command runs after the value is written.
                HandleCoordinateValueChanged(value);
                return null;
            }
        };

    /// <summary>
    /// Joins the control's three text fields as "(a, b, c)". Because it is computed,
    /// ProcessorRefresh re-announces it.
    /// </summary>
    public string DisplayLabel => $"({DisplayProperty.BindableText}, {DisplayProperty.BindableText2}, {DisplayProperty.BindableText3})";

    [Refreshable]
    public ButtonValue DisplayValue => null;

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
            // Uses a 1e-14 tolerance rather than exact equality, so negligible numeric differences
            // do not count as pending edits.
            return !o.IsEqualWithinTolerance(n, 1e-14);
        }
    }

    /// <summary>
    /// A null flag, or a null control, counts as valid. Only a flag that is exactly true makes the
    /// parameter invalid.
    /// </summary>
    public override bool IsValid => 
    DisplayProperty?.DisplayValueIsInvalid != true && 
    DisplayProperty?.DisplayValueIsInvalid2 != true && 
    DisplayProperty?.DisplayValueIsInvalid3 != true;

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        RaisePropertyChanged(nameof(DisplayLabel));
    }

    private void HandleCoordinateValueChanged(NTransform value)
    {
        ActionParameter.value = value;
        UpdateParent();
    }
}
