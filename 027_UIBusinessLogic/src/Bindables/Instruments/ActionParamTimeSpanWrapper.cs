/*
 * Adapts a time-span action parameter and keeps its display live. The constructor subscribes to
 * the parameter's property-change stream and asks the facade to refresh this wrapper on each
 * change. ProcessorRefresh then re-raises ExposedParameterValue so bound views update. The
 * subscription is released in OnDispose, and the value seen at construction backs Cancel and
 * PendingChanges.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using GARSALIA.Core;
using GARSALIA.Instruments;
using UI.Interfaces.Data;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;

namespace UI.BusinessLogic.Bindables.Instruments;
public class ActionParamTimeSpanWrapper : ActionParameterWrapper<ActionParamTimeSpan>
{
    private TimeSpan _startingValue;
    private readonly IDisposable _modelPropertyChangedSubscription;

    public ActionParamTimeSpanWrapper(IFacade facade, ActionParamTimeSpan actionParameter)
        : base(facade, actionParameter)
    {
        _startingValue = ActionParameter.value;

        // Subscribe to value changes for live updates

        _modelPropertyChangedSubscription = ActionParameter?
            .ObservePropertyChanged()
            .Subscribe(_=>
            {
                _facade.RequestRefresh(this);
            });
    }

    protected override void OnDispose()
    {
        // Ending the subscription stops further refresh requests for this wrapper once it is
        // disposed.
        _modelPropertyChangedSubscription?.Dispose();
        base.OnDispose();
    }

    private TimeSpan CurrentTimeSpan
    {
        get => ActionParameter.value;
        set
        {
            if (ActionParameter.value == value)
                return;

            ActionParameter.value = value;
            RaisePropertyChanged(nameof(CurrentTimeSpan));
        }
    }

    public override object ExposedParameterValue => ActionParameter.value;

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
    /// Zero and negative durations are invalid. For example, 00:00:00 fails and 00:00:01 passes.
    /// </summary>
    public override bool IsValid => ActionParameter.value > TimeSpan.Zero;

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        // ExposedParameterValue returns the raw value without its own notification, so this event
        // is what makes bound views re-read it after a refresh.
        RaisePropertyChanged(nameof(ExposedParameterValue));
    }
}
