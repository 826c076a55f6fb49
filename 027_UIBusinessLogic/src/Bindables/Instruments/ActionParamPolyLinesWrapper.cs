/*
 * Wraps a scan-lines parameter. Its polylines become ActionParamPolyLineWrapper children, and its
 * point spacing, line spacing and line width become range-checked double wrappers. All of these
 * are gathered into WrappedParameters so that default, cancel, pending and validity checks cover
 * both geometry and spacing. ExposedParameterValue exposes only the polylines to the view.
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
public class ActionParamPolyLinesWrapper : ActionParameterWrapper<IScanLinesParameter>
{
    private readonly List<IPolyLineParameter> _startingPolyLines;

    public List<ActionParamPolyLineWrapper> WrappedPolyLines { get; } = new();

    public ActionParamDoubleWithRangeWrapper PointToPoint { get; }

    public ActionParamDoubleWithRangeWrapper LineToLine { get; }

    public ActionParamDoubleWithRangeWrapper LineWidth { get; }

    /// <summary>
    /// Holds the polylines first, then the three spacing wrappers. This order is the order in which
    /// SetToDefault and Cancel visit them.
    /// </summary>
    public List<IActionParameterWrapper> WrappedParameters { get; }

    public ActionParamPolyLinesWrapper(IFacade facade, IScanLinesParameter actionParameter)
        : base(facade, actionParameter)
    {
        _startingPolyLines = actionParameter.lines;

        foreach (var ap in _startingPolyLines)
        {
            WrappedPolyLines.Add(new ActionParamPolyLineWrapper(facade, ap));
        }

        PointToPoint = new ActionParamDoubleWithRangeWrapper(facade, actionParameter.ptToPt);
        LineToLine = new ActionParamDoubleWithRangeWrapper(facade, actionParameter.lineToLine);
        LineWidth = new ActionParamDoubleWithRangeWrapper(facade, actionParameter.lineWidth);

        WrappedParameters = new List<IActionParameterWrapper>();
        WrappedParameters.AddRange(WrappedPolyLines);
        WrappedParameters.Add(PointToPoint);
        WrappedParameters.Add(LineToLine);
        WrappedParameters.Add(LineWidth);
    }

    /// <summary>
    /// The spacing and width wrappers are reached through their own properties, not through this
    /// value.
    /// </summary>
    public override object ExposedParameterValue => WrappedPolyLines;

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
    /// A single out-of-range spacing or width value makes the whole scan-lines parameter invalid,
    /// even when every point is valid.
    /// </summary>
    public override bool IsValid => WrappedParameters.All(w => w.IsValid);
}
