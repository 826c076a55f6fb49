/*
 * Warns when deleting projection planes leaves other geometry constructions referring to them, and
 * blocks the delete if any such construction is locked. The CanExecuteException getter finds the
 * constructions that use the planes and stores them in ConstructionsUsingPlanesToBeDeleted.
 * CheckIfProjectionPlaneToBeDeleted relies on that list, drops the constructions that are
 * themselves being deleted, and publishes a warning toast for the rest. Do only runs that check,
 * and Undo has nothing to reverse because only a toast is shown.
 */
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands;

public class DeletingReferencedProjectionPlane : CommandBase
{
    public List<Toy> ToysToBeDeleted { get; }

    /// <summary>
    /// Set as a side effect of reading CanExecuteException; it stays null until the getter has run
    /// with a non-null toy list.
    /// </summary>
    public List<GeometryConstruction> ConstructionsUsingPlanesToBeDeleted { get; set; }

    public bool ShouldShowToast { get; private set; }

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DeletingReferencedProjectionPlane"/> class.
    /// </summary>
    /// <param name="facade">The facade.</param>
    /// <param name="toysToBeDeleted">The toys that will be deleted, possibly including projection planes.</param>
    public DeletingReferencedProjectionPlane(IFacade facade, List<Toy> toysToBeDeleted) : base(facade) =>
        ToysToBeDeleted = toysToBeDeleted;

    #endregion

    #region Command override

    public override Exception CanExecuteException
    {
        get
        {
            if (ToysToBeDeleted == null)
            {
                return null;
            }

            var planes = ToysToBeDeleted.OfType<PlaneToy>().ToHashSet();
            // Each read of this getter rebuilds the list, which overwrites any items removed from
            // it earlier.
            ConstructionsUsingPlanesToBeDeleted = Building.GetFeaturesThatUseAnyOfTheseProjectionPlanes(planes);

            return ConstructionsUsingPlanesToBeDeleted.Any(t => t.Locked)
                       ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
                       : null;
        }
    }

    public override string Description { get; set; } = CommandStrings.Delete_Projection_Plane_s_;

    /// <summary>
    /// This method runs synchronously, so an exception thrown from it propagates to Do's caller.
    /// </summary>
    public void CheckIfProjectionPlaneToBeDeleted()
    {
        // Reading the getter here also fills ConstructionsUsingPlanesToBeDeleted, which the loop
        // below needs; the throw reads the getter again and rebuilds the same list.
        if (CanExecuteException != null)
        {
            throw CanExecuteException;
        }

        if (ToysToBeDeleted == null)
        {
            return;
        }
        foreach (var geometryConstruction in ToysToBeDeleted.OfType<GeometryConstruction>())
        {
            if (ConstructionsUsingPlanesToBeDeleted.Contains(geometryConstruction))
            {
                ConstructionsUsingPlanesToBeDeleted.Remove(geometryConstruction);
            }
        }

        // Example: two constructions use a deleted plane and one of them is itself being deleted,
        // so one remains, ShouldShowToast is true, and the singular title and message are used.
        ShouldShowToast = ConstructionsUsingPlanesToBeDeleted.Any();

        if (ShouldShowToast)
        {
            var payload = new ShowToastPayload
                              {
                                  ToastTitle = ConstructionsUsingPlanesToBeDeleted.Count ==
                                               1
                                                   ? CommandStrings.Deleted_Projection_Plane
                                                   : CommandStrings.Deleted_Projection_Planes,
                                  ToastMessage = ConstructionsUsingPlanesToBeDeleted.Count ==
                                                 1
                                                     ? CommandStrings.Projection_plane_deleted_
                                                     : CommandStrings.Projection_planes_deleted_,
                                  Severity = ToastSeverity.Warning
                              };
            GarsaliaLightVmBase.Aggregator.GetEvent<ShowToastEvent>().Publish(payload);
        }
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        CheckIfProjectionPlaneToBeDeleted();
    }

    public override void Undo()
    {
    }
    #endregion
}
