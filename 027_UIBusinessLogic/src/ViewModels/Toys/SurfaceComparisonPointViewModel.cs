/*
 * A geometry construction view model for surface comparison points. It hides both the construction
 * method choices and the geometry type selector, and excludes the ApproachGradeAndClaimants
 * criterion.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;


namespace UI.BusinessLogic.ViewModels.Toys;

using Criteria = GARSALIA.Data.Metrology.Criteria;

[Blur(nameof(SurfaceComparisonPointViewModel))]
public class SurfaceComparisonPointViewModel : GeometryConstructionToyViewModel {
    public SurfaceComparisonPointViewModel(GeometryConstruction toy, IFacade facade) : base(toy, facade) { }

    protected SurfaceComparisonPointViewModel(BlurSerializer s) : base(s) { }


    public override string IconResource {
        get => "SurfacePointIcon";
    }


    protected override bool ConstructionMethodsVisible => false;
    protected override bool ActualConstructionMethodVisible => false;

    public override SelectableValue<SwappableBehavior>? GeometryType => null;


    /// <summary>
    /// One static list is shared by every instance and returned by each call.
    /// </summary>
    private static readonly List<Criteria> CritToHide = [Criteria.ApproachGradeAndClaimants];


    public override List<Criteria> CriteriaTypesToHide() => CritToHide;
}
