/*
 * Toggles an instrument's measurement target between a point cloud and a clipping plane. If the
 * current target's parent is a cloud, the target moves to one of that cloud's clipping planes that
 * is backed by a GeometryConstruction, or a new clip plane is created. Otherwise the first cloud
 * the target clips becomes the active play toy. Each change runs as a nested command, and Undo and
 * Redo work only through those nested commands.
 */
using System.Linq;
using System.Threading;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing 
{
    public class ToggleActiveMeasurementBetweenCloudOrClippingPlaneCommand : CommandBase {

        private readonly Instrument _instrument;
        public override System.Exception CanExecuteException { get; } = null;

        public ToggleActiveMeasurementBetweenCloudOrClippingPlaneCommand(IFacade facade, GARSALIA.Data.Metrology.Instrument instrument)
            : base(facade)
        {
            _instrument = instrument;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // The null-conditional operators turn a missing view model or a missing target into
            // null, which ends in the early return.
            var instrumentViewModel = (InstrumentToyViewModel) Facade.ViewModelManager.ViewModelForToy(_instrument);
            var measurementTarget = instrumentViewModel?.MeasurementController.MeasurementTarget?.GetMeasurementTarget();
            if (measurementTarget == null)
            {
                //we cannot undo this command
                CanUndo = false;
                return;
            }

            if (measurementTarget.GetParent() is CloudWithInputs cloud)
            {
                //move the active to a clipping plane
                var clippingPlaneToy = cloud.GetAllClippingPlaneToys().FirstOrDefault(planeToy => planeToy.MyComputable is GeometryConstruction);
                // Only the first clipping plane whose computable is a GeometryConstruction is
                // used. Others are ignored.
                if (clippingPlaneToy != null)
                {
                    //there is a clipping plane that we can use to measure so move the active to it
                    var setActiveMeasurementCommand = new SetMeasurementTargetCommand(Facade, _instrument, (GeometryConstruction)clippingPlaneToy.MyComputable, true);
                    DoNestedCommand(setActiveMeasurementCommand, cancelToken);
                }
                else
                {
                    //create a new clipping plane and make it the target
                    var clippingPlaneBucket = cloud.GetClippingPlaneBucket();
                    // The new plane is created in the holder of the cloud's clipping-plane bucket,
                    // with the Clip_Plane label.
                    var command = new CreateConstructionCommand(Facade, new PlaneBehavior(), true, clippingPlaneBucket.GetFirstHolderOfMe(), null, true, CommandStrings.Clip_Plane, false, true);
                    DoNestedCommand(command, cancelToken);
                } 
            }
            else
            {
                //move to the cloud
                var cloudsWeClip = measurementTarget.GetCloudsWeClip();
                // If the target clips no cloud, no nested command runs and the toggle leaves
                // everything unchanged.
                if (cloudsWeClip.Any())
                {
                    //there is a cloud we can measure to
                    var cloudPlayToy = Facade.PlayToysManager.GetNextPlayToyForData(cloudsWeClip.First());
                    var command = new SetActivePlayToyCommand(Facade, cloudPlayToy, true);
                    DoNestedCommand(command, cancelToken);
                }
            }
        }

        public override void Undo()
        {
            // Reversing in place makes Undo walk the nested commands newest first. The list stays
            // reversed until Redo reverses it back.
            _nestedCommands.Reverse();

            foreach (ICommandBase nestedCommand in _nestedCommands)
            {
                // Nested commands that report they cannot be undone are skipped rather than
                // failing the whole undo.
                if (nestedCommand.CanUndo)
                {
                    nestedCommand.Undo();
                }
            }
        }

        public override void Redo()
        {
            // After an Undo this restores the original order, so nested commands are redone in the
            // order they were first done. Unlike Undo, CanUndo is not checked here.
            _nestedCommands.Reverse();
            foreach (ICommandBase nestedCommand in _nestedCommands)
            {
                nestedCommand.Redo();
            }
        }

        public override string Description { get => Strings.Toggle_Cloud_Clipping_Plane; set { } }
    }
}
