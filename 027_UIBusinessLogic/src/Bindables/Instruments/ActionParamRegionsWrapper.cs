/*
 * Wraps a list of scan-area parameters as one ActionParamRegionWrapper per region, built in order
 * by the constructor. Queries and commands fan out over those region wrappers, which in turn cover
 * their perimeters, points and spacing. This wrapper therefore sits at the top of that tree.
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
public class ActionParamRegionsWrapper : ActionParameterWrapper<ActionParamRegions>
{
    private readonly List<IScanAreaParameter> _startingPerims;

    public List<ActionParamRegionWrapper> WrappedParamRegions { get; } = new();

    public ActionParamRegionsWrapper(IFacade facade, ActionParamRegions actionParameter)
        : base(facade, actionParameter)
    {
        _startingPerims = actionParameter.regions;

        foreach (var aw in _startingPerims)
        {
            WrappedParamRegions.Add(new ActionParamRegionWrapper(facade, aw));
        }
    }

    public override object ExposedParameterValue => WrappedParamRegions;

    public override bool OtherThanDefault => WrappedParamRegions.Any(w => w.OtherThanDefault);

    public override void SetToDefault()
    {
        WrappedParamRegions.ForEach(w => w.SetToDefault());
    }
    protected override void Cancel()
    {
        WrappedParamRegions.ForEach(w => w.CancelChanges());
    }
    public override bool PendingChanges => WrappedParamRegions.Any(w => w.PendingChanges);

    /// <summary>
    /// An empty region list is valid. One invalid point or spacing value anywhere below makes the
    /// whole list invalid.
    /// </summary>
    public override bool IsValid => WrappedParamRegions.All(w => w.IsValid);
}
