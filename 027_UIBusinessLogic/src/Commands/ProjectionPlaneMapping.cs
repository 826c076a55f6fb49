/*
 * Remembers which plane a construction is projected onto and, on SyncProjectionPlane, points the
 * construction back at that plane after a sweep. If the remembered plane is produced by another
 * construction, the target is that construction's current actual output, not the old plane object,
 * so a recomputed plane is picked up. ProjectionPlanesSynced tells callers whether the
 * construction's input now matches the target. GetProjectionPlaneMappings builds one mapping per
 * construction.
 */
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public class ProjectionPlaneMapping : IMapProjectionPlane
{
    private PlaneToy ProjectionPlane { get; }
    private Construction ConstructionThatMakesProjectionPlane { get; }
    private Construction ConstructionBeingProjected { get; }

    public ProjectionPlaneMapping(Construction constructionBeingProjected)
    {
        // This captures the input plane as it is at creation time, before any change is made, and
        // it may be null.
        ProjectionPlane = constructionBeingProjected.GetSingleInputPlaneToy();
        ConstructionThatMakesProjectionPlane = ProjectionPlane?.MyComputable as Construction;
        ConstructionBeingProjected = constructionBeingProjected;
    }

    /// <summary>
    /// This causes a demand sweep, so expect it to take some time.
    /// </summary>
    public PlaneToy SyncProjectionPlane(IFacade facade)
    {
        // Sweeping and waiting for the change queue come first, so GetActual and
        // GetSingleInputPlaneToy below see recomputed state.
        facade.DemandSweep();
        facade.WaitForBuildingChangeQueueToCatchUp();
        var currentPlaneToy = ConstructionBeingProjected.GetSingleInputPlaneToy();
        if (ConstructionThatMakesProjectionPlane != null)
        {
            // If the actual output is not a PlaneToy, the desired plane is null and the
            // construction is set to have no input plane.
            var desiredPlaneToy = ConstructionThatMakesProjectionPlane.GetActual() as PlaneToy;
            CheckAndSetProjectionPlane(desiredPlaneToy, currentPlaneToy, facade);
        }
        else
        {
            CheckAndSetProjectionPlane(ProjectionPlane, currentPlaneToy, facade);
        }
        return ConstructionBeingProjected.GetSingleInputPlaneToy();
    }

    private void CheckAndSetProjectionPlane(PlaneToy desiredPlaneToy, PlaneToy currentPlaneToy, IFacade facade)
    {
        if (desiredPlaneToy != currentPlaneToy)
        //If the projection plane is no longer the same as the original, then we need to change the construction to use the right projection plane
        {
            // The input is only rewritten when it differs from the target.
            ConstructionBeingProjected.SetSingleInputPlane(desiredPlaneToy);
        }
        // The result is read back after the set, so the flag reflects what the construction
        // accepted rather than what was asked for.
        ProjectionPlanesSynced = ConstructionBeingProjected.GetSingleInputPlaneToy() == desiredPlaneToy;
    }

    public bool ProjectionPlanesSynced { get; set; }

    public static List<IMapProjectionPlane> GetProjectionPlaneMappings(IEnumerable<Construction> toys)
    {
        var projectionPlaneMappings = new List<IMapProjectionPlane>();
        foreach (var toy in toys)
        {
            projectionPlaneMappings.Add(new ProjectionPlaneMapping(toy));
        }
        return projectionPlaneMappings;
    }
}
