using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Maps to the plane a construction holds, for cases where undo only needs to find that plane and
/// not rewire any input.
/// </summary>
public class PlaneMapping : IMapProjectionPlane
{
    private Construction ConstructionHoldingPlane { get; }

    public PlaneMapping(Construction constructionHoldingPlane)
    {
        ConstructionHoldingPlane = constructionHoldingPlane;
    }

    /// <summary>
    /// This causes a demand sweep, so expect to wait some time.
    /// </summary>
    public PlaneToy SyncProjectionPlane(IFacade facade)
    {
        facade.DemandSweep();
        facade.WaitForBuildingChangeQueueToCatchUp();
        var constructionPlane = ConstructionHoldingPlane.GetActual() as PlaneToy;
        //We don't expect to need to do any changes to the construction, because the previous plane now... exists
        if (constructionPlane != null)
        {
            // The flag is never reset to false here, so an earlier success stays recorded even if
            // a later sync finds no plane.
            ProjectionPlanesSynced = true;
        }
        return constructionPlane;
    }
    public bool ProjectionPlanesSynced { get; set; }

    public static List<IMapProjectionPlane> GetProjectionPlaneMappings(IEnumerable<Construction> toys)
    {
        var projectionPlaneMappings = new List<IMapProjectionPlane>();
        foreach (var toy in toys)
        {
            projectionPlaneMappings.Add(new PlaneMapping(toy));
        }
        return projectionPlaneMappings;
    }
}
