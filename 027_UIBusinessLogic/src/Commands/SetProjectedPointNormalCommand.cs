/*
 * Projects points onto CAD models and sets the normal of each point whose projection gives a
 * valid, non-edge normal. Each change runs as a nested SetPointNormalCommand that is recorded for
 * Undo. Mixed model units stop the command before projection. Invalid normals and edge hits each
 * raise a warning toast. If no point received a normal, the command throws after the toasts.
 */
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Geometry;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands;

public class SetProjectedPointNormalCommand : CommandBase
{
    /// <summary>
    /// Holds the nested normal commands in the order they ran, and Undo replays this list.
    /// </summary>
    private readonly List<ICommandBase> _undos = new();

    public IEnumerable<CADToy> CADToys { get; set; }
    public List<PointToy> Points { get; set; }

    public override Exception CanExecuteException
    {
        get
        {
            if (Points.Any(t => t.Locked))
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            return null;
        }
    }

    public override string Description { get; set; } = CommandStrings.Set_Projected_Point_Normal;

    public SetProjectedPointNormalCommand(IFacade facade, IEnumerable<CADToy> cadToys, List<PointToy> pointList) : base(
        facade)
    {
        CADToys = cadToys;
        Points = pointList;
    }


    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null) throw CanExecuteException;

        //Quick check that everything is the same cad units, because otherwise the normals are probably going to be all wrong
        var sharedUnits = CADToys.Define(c => c.Model.Units);
        // Mixed units across the models (Define gives the default, Unknown) stop the command with
        // a warning toast and a false result instead of an exception, so nothing is changed or
        // recorded.
        if (sharedUnits == CADModelUnits.Unknown)
        {
            var payload = new ShowToastPayload(CommandStrings.Different_Cad_Units_Toast_Title, CommandStrings.Different_Cad_Units_Toast_Message, ToastSeverity.Warning);
            GarsaliaLightVmBase.Aggregator?.GetEvent<ShowToastEvent>().Publish(payload);
            LastResult = false;
            return;
        }

        var projectionTask = new ProjectionTask(CADToys, null);
        // The results are only examined when the projection reports at least one success.
        var anySuccess = projectionTask.DoProjection(null, null, Points, null, null, default);
        var anyNormalsInvalidCauseOfInvalidTriangle = false;
        var onlyEdgeHit = false;
        var anySuccessNormal = false;
        if (anySuccess)
            for (var i = 0; i < projectionTask.Results.Count; i++)
            {
                var projectionDatum = projectionTask.Results[i];
                // The validity check comes before the edge check, so a result with an invalid
                // normal counts as invalid even if it is also an edge projection.
                if (!projectionDatum.Normal.IsValid())
                {
                    anyNormalsInvalidCauseOfInvalidTriangle = true;
                    continue;
                }

                if (projectionDatum.IsEdgeProjection())
                {
                    // This is set when any result is an edge projection, even if other points
                    // succeeded.
                    onlyEdgeHit = true;
                    continue;
                }

                anySuccessNormal = true;
                // ProjectionSourceIndex maps a result back to its input point. For example, a
                // result with index 2 updates Points[2].
                var pointToy = Points[projectionDatum.ProjectionSourceIndex];
                // Yield wraps the single point as a sequence, giving one nested command per point
                // so each change is recorded and undone on its own.
                var command = new SetPointNormalCommand(Facade, pointToy.Yield(),
                    projectionDatum.Normal, false);
                DoNestedCommand(command, cancelToken);
                _undos.Add(command);
            }

        if (anyNormalsInvalidCauseOfInvalidTriangle)
        {
            var payload = new ShowToastPayload(CommandStrings.Point_Normal_Projection_Toast_Title, CommandStrings.Point_Normal_Projection_Toast_Message, ToastSeverity.Warning);
            GarsaliaLightVmBase.Aggregator?.GetEvent<ShowToastEvent>().Publish(payload);
        }
        // Both warning toasts can appear for the same run.
        if (onlyEdgeHit)
        {
            var payload = new ShowToastPayload(CommandStrings.Point_Normal_Projection_Toast_Title, CommandStrings.ProjectionResultedInInvalidNormal, ToastSeverity.Warning);
            GarsaliaLightVmBase.Aggregator?.GetEvent<ShowToastEvent>().Publish(payload);
        }
        // This throws after the toasts, so the user sees the warnings and the command still fails.
        // No nested command ran in this case.
        if (!anySuccessNormal)
            throw new CommandFailureException(CommandStrings.Point_Normal_Projection_Toast_Message);
    }

    public override void Undo()
    {
        // Each recorded nested command reverts its own point to the normal it captured when it was
        // created.
        _undos.ForEach(u => u.Undo());
    }
}
