/*
 * Wraps a scan-area parameter. Each perimeter becomes an ActionParamPerimeterWrapper, and the
 * point spacing becomes a range-checked double wrapper. WrappedParameters gathers the perimeters
 * and PointToPoint so that default, cancel, pending and validity checks span both.
 * ExposedParameterValue exposes only the perimeters.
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
public class ActionParamRegionWrapper : ActionParameterWrapper<IScanAreaParameter>
{
    private readonly List<IPerimeterParameter> _startingPerims;

    public List<ActionParamPerimeterWrapper> WrappedPerimeterPoints { get; } = new();

    public ActionParamDoubleWithRangeWrapper PointToPoint { get; }

    public ActionParamDoubleWithRangeWrapper LineToLine { get; }

    public List<IActionParameterWrapper> WrappedParameters { get; }

    public ActionParamRegionWrapper(IFacade facade, IScanAreaParameter actionParameter)
        : base(facade, actionParameter)
    {
        _startingPerims = actionParameter.perims;

        foreach (var aw in _startingPerims)
        {
            WrappedPerimeterPoints.Add(new ActionParamPerimeterWrapper(facade, aw));
        }

        PointToPoint = new ActionParamDoubleWithRangeWrapper(facade, actionParameter.ptToPt);

        // Perimeters are added before the spacing wrapper, so Cancel and SetToDefault handle them
        // first.
        WrappedParameters = new List<IActionParameterWrapper>();
        WrappedParameters.AddRange(WrappedPerimeterPoints);
        WrappedParameters.Add(PointToPoint);
    }

    public override object ExposedParameterValue => WrappedPerimeterPoints;

    public override bool OtherThanDefault => WrappedParameters.Any(w => w.OtherThanDefault);

    public override void SetToDefault()
    {
        WrappedParameters.ForEach(w => w.SetToDefault());
    }
    protected override void Cancel()
    {
        WrappedParameters.ForEach(w => w.CancelChanges());
    }
    public override bool PendingChanges => WrappedParameters.Any(w => w.PendingChanges);

    /// <summary>
    /// Valid only when every perimeter's points are valid and the point spacing is valid.
    /// </summary>
    public override bool IsValid => WrappedParameters.All(w => w.IsValid);
}
