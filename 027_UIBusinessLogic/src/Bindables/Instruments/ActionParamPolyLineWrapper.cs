/*
 * Wraps a polyline parameter as one ActionParamNVectorWrapper per point, created in list order by
 * the constructor. Every query and command delegates to those point wrappers. The polyline is
 * pending or other-than-default when any point is, and valid only when all points are.
 */
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Core;
using GARSALIA.Instruments;
using GARSALIA.Fitting.Geometry;
using UI.BusinessLogic.Bindables.Instruments.ActionParameters;

namespace UI.BusinessLogic.Bindables.Instruments;
public class ActionParamPolyLineWrapper : ActionParameterWrapper<IPolyLineParameter>
{
    private readonly List<IActionParamNVector> _startingPts;

    public List<ActionParamNVectorWrapper> WrappedLinePoints { get; } = new();

    public ActionParamPolyLineWrapper(IFacade facade, IPolyLineParameter actionParameter)
        : base(facade, actionParameter)
    {
        _startingPts = actionParameter.pts;

        foreach (var aw in _startingPts)
        {
            WrappedLinePoints.Add(new ActionParamNVectorWrapper(facade, aw));
        }
    }

    public override object ExposedParameterValue => WrappedLinePoints;

    public override bool OtherThanDefault => WrappedLinePoints.Any(w => w.OtherThanDefault);

    public override void SetToDefault()
    {
        WrappedLinePoints.ForEach(w => w.SetToDefault());
    }
    protected override void Cancel()
    {
        WrappedLinePoints.ForEach(w => w.CancelChanges());
    }

    /// <summary>
    /// With no points, PendingChanges and OtherThanDefault are false and IsValid is true.
    /// </summary>
    public override bool PendingChanges => WrappedLinePoints.Any(w => w.PendingChanges);

    public override bool IsValid => WrappedLinePoints.All(w => w.IsValid);
}
