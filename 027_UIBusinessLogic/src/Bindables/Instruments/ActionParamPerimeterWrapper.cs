/*
 * Wraps a perimeter parameter as a list of point wrappers plus an inclusion flag. The constructor
 * builds one ActionParamNVectorWrapper per point, in list order, and records the starting
 * inclusion flag. Default, cancel, pending and validity queries fan out over the point wrappers.
 * The inclusion flag takes part only in the pending and cancel logic.
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Instruments;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;

namespace UI.BusinessLogic.Bindables.Instruments;
public class ActionParamPerimeterWrapper : ActionParameterWrapper<IPerimeterParameter>
{
    private readonly List<IActionParamNVector> _startingPts;
    private readonly bool _startingIsInclusion;

    public List<ActionParamNVectorWrapper> WrappedPerimeterPoints { get; } = new();

    public ActionParamPerimeterWrapper(IFacade facade, IPerimeterParameter actionParameter)
        : base(facade, actionParameter)
    {
        _startingPts = actionParameter.pts;
        _startingIsInclusion = actionParameter.isInclusion;

        foreach (var aw in _startingPts)
        {
            WrappedPerimeterPoints.Add(new ActionParamNVectorWrapper(facade, aw));
        }
    }

    private BoolValue _isInclusion;
    /// <summary>
    /// Shown as a checkbox whose EnabledCheck returns false, so the user sees the flag but cannot
    /// toggle it from this control.
    /// </summary>
    [Refreshable]
    public BoolValue IsInclusion =>
        _isInclusion ??= new BoolValue(
            () => PropertyStrings.Is_Inclusion,
            DisplayPropertyTooltip.None)
        {
            DataSource = () => ActionParameter.isInclusion,
            CommandWhenChanged = val =>
            {
                ActionParameter.isInclusion = val;
                return null;
            },
            EnabledCheck = () => false
        };

    public override object ExposedParameterValue => WrappedPerimeterPoints;

    public override bool OtherThanDefault => WrappedPerimeterPoints.Any(w => w.OtherThanDefault);

    public override void SetToDefault()
    {
        WrappedPerimeterPoints.ForEach(w => w.SetToDefault());
    }
    protected override void Cancel()
    {
        WrappedPerimeterPoints.ForEach(w => w.CancelChanges());
        // The points are restored first, then the inclusion flag is set back to its
        // construction-time value.
        ActionParameter.isInclusion = _startingIsInclusion;
    }
    public override bool PendingChanges => WrappedPerimeterPoints.Any(w => w.PendingChanges) || ActionParameter.isInclusion != _startingIsInclusion;

    /// <summary>
    /// An empty perimeter is valid, because All over no items returns true.
    /// </summary>
    public override bool IsValid => WrappedPerimeterPoints.All(w => w.IsValid);
}
