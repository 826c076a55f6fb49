/*
 * Wraps a collection of scan-line parameters, building one ActionParamPolyLinesWrapper per entry.
 * Each of those nests its own polylines and spacing wrappers. Default, cancel, pending and
 * validity checks cascade down that tree, so a change to any single point or spacing value shows
 * up here as pending.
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
public class ActionParamPolyLinesCollectionWrapper : ActionParameterWrapper<ActionParamPolyLinesCollection>
{
    private readonly List<IScanLinesParameter> _startingPolyLinesCol;

    public List<ActionParamPolyLinesWrapper> WrappedPolyLinesCol { get; } = new();

    public ActionParamPolyLinesCollectionWrapper(IFacade facade, ActionParamPolyLinesCollection actionParameter)
        : base(facade, actionParameter)
    {
        _startingPolyLinesCol = actionParameter.polyLinesCol;

        foreach (var alsc in _startingPolyLinesCol)
        {
            WrappedPolyLinesCol.Add(new ActionParamPolyLinesWrapper(facade, alsc));
        }
    }

    public override object ExposedParameterValue => WrappedPolyLinesCol;

    public override bool OtherThanDefault => WrappedPolyLinesCol.Any(w => w.OtherThanDefault);

    public override void SetToDefault()
    {
        WrappedPolyLinesCol.ForEach(w => w.SetToDefault());
    }
    protected override void Cancel()
    {
        WrappedPolyLinesCol.ForEach(w => w.CancelChanges());
    }

    public override bool PendingChanges => WrappedPolyLinesCol.Any(w => w.PendingChanges);

    /// <summary>
    /// An empty collection reports valid and not pending.
    /// </summary>
    public override bool IsValid => WrappedPolyLinesCol.All(w => w.IsValid);
}
