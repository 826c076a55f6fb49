/*
 * Adapts a date-time action parameter for editing. A lazily built DateTimeValue reads the
 * parameter's current value. When the user edits it, the new value is written back and the parent
 * is notified. The value seen at construction is kept so that Cancel can restore it and
 * PendingChanges can detect edits against it.
 */
using System;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Instruments;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Core;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;

namespace UI.BusinessLogic.Bindables.Instruments;
public class ActionParamDateTimeWrapper : ActionParameterWrapper<ActionParamDateTime>
{
    private DateTimeValue _displayProperty;
    private readonly DateTime _startingValue;

    public ActionParamDateTimeWrapper(IFacade facade, ActionParamDateTime actionParamBool)
        : base(facade, actionParamBool)
    {
        _startingValue = ActionParameter.value;
    }

    [Refreshable]
    public DateTimeValue DisplayProperty =>
        _displayProperty ??= new DateTimeValue(() => Label, DisplayPropertyTooltip.None)
        {
            DataSource = () => ActionParameter.value,
            OnUserChanged = () =>
            {
                // Writes the control's BuildingValue through SetValue, then calls UpdateParent so
                // the owning wrapper re-evaluates its own state.
                ActionParameter.SetValue(_displayProperty.BuildingValue);
                UpdateParent();
                return default;
            },
        };

    public override object ExposedParameterValue => DisplayProperty;

    public override bool OtherThanDefault => ActionParameter.value != ActionParameter.defaultValue;

    public override void SetToDefault()
    {
        ActionParameter.value = ActionParameter.defaultValue;
    }

    protected override void Cancel()
    {
        ActionParameter.value = _startingValue;
    }
    public override bool PendingChanges => _startingValue != ActionParameter.value;

    /// <summary>
    /// Compared with the clock on every read, so a value that is valid now becomes invalid once
    /// that moment passes. A value equal to now also counts as invalid.
    /// </summary>
    public override bool IsValid => ActionParameter.value > DateTime.Now;
    
}
