using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Commands.Thing;

public class CreateEdgePointConstructionCommand : CommandWithToyResult<Construction>
{
    private readonly CadComponentSelection _cadComponentSelection;
    private readonly MetrologyBuildingToy _inputToy;

    public override Exception CanExecuteException => null;

    public CreateEdgePointConstructionCommand(IFacade facade, CadComponentSelection cadComponentSelection, MetrologyBuildingToy inputToy = null) : base(facade)
    {
        _cadComponentSelection = cadComponentSelection;
        _inputToy = inputToy;
    }
    public override string Description { get => String.Format(CommandStrings.Create__0_, CommandStrings.Edge_Point); set { } }

    public override void Do(CancellationToken cancelToken = new CancellationToken())
    {
        // Uses the projection plane selector's next unique name only when that control is enabled;
        // otherwise falls back to a seed name ending in "1".
        var name = Facade.ProjectionPlaneSelector.DataContext.NextFeatureNameControlIsEnabled switch
        {
            true => Facade.ProjectionPlaneSelector.DataContext.GetNextUniqueFeatureName(),
            _ => CommandStrings.EdgePoint + "1",
        };

        // The nested command must run before the inputs below are added, because they are attached
        // to its NewToy input bucket.
        var createEdgeConstructionCommand = new CreateConstructionCommand(
            this.Facade,
            new EdgePointBehavior(),
            true,
            Facade.Building.DataNode, //need top level container to avoid issues with clones for TOP parts
            customName: name);
        DoNestedCommand(createEdgeConstructionCommand, cancelToken);

        //"Put cad input into Edge Point Construction"
        Building.AddCubby(createEdgeConstructionCommand.NewToy.GetInputBucket(), _cadComponentSelection.Toy);
        (createEdgeConstructionCommand.NewToy.Behavior as EdgePointBehavior).EdgePointBehaviorSettings.CadPrimaryFaceEntityPath = _cadComponentSelection.ComponentInfo.SubEntity.Entity.EntityPath;

        // if intersection point selected, add that for reference/display
        var constructedPoint = new PointToyBase()
        {
            Point = _cadComponentSelection.ComponentInfo.SelectionPoint,
            Name = UI.Localization.Strings.CAD_Point,
            WasExtractedFromCad = true
        };
        // The selection point is added as a second input beside the CAD component, then hidden so
        // it serves only as a reference.
        Building.AddCubby(createEdgeConstructionCommand.NewToy.GetInputBucket(), constructedPoint);
        // Blocks until the view model for the point exists, since its visibility can only be set
        // through that wrapper.
        Facade.ViewModelManager.WaitForToyToBeWrapped(constructedPoint).VisibilityState = VisibilityState.Hidden;

        // if a cloud or mesh is given, the edge point is scanned from it
        if (_inputToy is not null)
        {
            // With a cloud or mesh input the edge is found in it; without one the construction
            // waits for its probed point.
            createEdgeConstructionCommand.NewToy.Behavior.DesiredConstructionMethod = ConstructionMethod.ScanEdgePointBK;
            Building.AddCubby(createEdgeConstructionCommand.NewToy.GetInputBucket(), _inputToy);
        }
        else
        {
            createEdgeConstructionCommand.NewToy.Behavior.DesiredConstructionMethod = ConstructionMethod.ProbedEdgePoint;
        }
        
        // Sweeps once after every input and the construction method are set.
        Facade.RequestSweep();
    }
}
