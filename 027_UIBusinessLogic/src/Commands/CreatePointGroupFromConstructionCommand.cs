/*
 * Turns a construction into a point group holding its input points, in the same place in the tree.
 * It records the construction's index and parent first, creates a point group there, and moves the
 * point cubbies into it. It then points every play toy that references the construction at the new
 * group, re-targets the HUD if it was measuring the construction, and finally deletes the
 * construction. All steps run as nested commands, so they undo as one.
 */
using System;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class CreatePointGroupFromConstructionCommand : CommandWithToyResult<PointGroupToy>
    {
        private readonly Construction? _construction;

        public CreatePointGroupFromConstructionCommand(IFacade facade, Construction? toy) : base(facade)
        {
            _construction = toy;
        }

        public override Exception? CanExecuteException => _construction!.Locked ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked) : null;

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            if (_construction == null)
                return;

            // Only input-bucket children that hold a PointToy are moved; other inputs go away with
            // the construction.
            var pointCubbies = _construction.GetInputBucket().Children.Where(cubChild => cubChild.GetToy() is PointToy).ToList();

            // Record the index and parent of the construction now because the construction is deleted later and the parent then becomes invalid.
            // Meaning unreferenceable (e.g. GetParent returns invalid cubby)
            int indexOfConstructionInBuilding = _construction.GetFirstHolderOfMe().IndexInParent();
            // The parent is normalized to the first holder of the parent's toy, the same cubby
            // that CreatePointGroupCommand would use.
            var parentCubby = _construction.GetFirstHolderOfMe().GetParent().GetToy().GetFirstHolderOfMe();

            // Create a pointGroup and move the points into it 
            var createCommand = DoNestedCommand(new CreatePointGroupCommand(Facade, parentCubby, setMeasurementTarget: false, addPlayToy: false, index: indexOfConstructionInBuilding), cancelToken);
            // The first new cubby of the nested create command holds the new point group.
            var ptGroup = createCommand.NewCubbiesCreated[0].GetToy();

            // The move is skipped when there are no points, leaving an empty group.
            if (pointCubbies.Any())
                DoNestedCommand(new MoveCommand(Facade, pointCubbies, ptGroup), cancelToken);


            PlayMeasurementTarget? playPtGroup = null;
            // Replace any PrototypePlayToy with data referencing _construction, including hud target.
            var playToys = Facade.PlayToysManager.ActivePlayList.GetPlayToys().OfType<PlayToyWithData<MetrologyBuildingToy>>();
            foreach (var playToy in playToys)
            {
                if (playToy.GetData() != _construction)
                    continue;

                var cmd = new UpdatePlayToyDataCommand<PlayToyWithData<MetrologyBuildingToy>,MetrologyBuildingToy>(Facade, playToy, (MetrologyBuildingToy)ptGroup);
                DoNestedCommand(cmd, cancelToken);

                // Keeps the first re-pointed play measurement target, for the HUD step below.
                if (playToy is PlayMeasurementTarget play && playPtGroup == null)
                    playPtGroup = play;
            }

            // Check if hud target is _construction and set new playToy if there is one
            var hud = Facade.InstManager.PrimaryHudModel;
            // Compared by reference against the construction before the deletion below.
            if (hud != null && hud.MeasurementController.MeasurementTarget == _construction)
            {
                // If no play measurement target referenced the construction, playPtGroup is still
                // null when it is passed here.
                var cmd = new SetActivePlayToyCommand(Facade, playPtGroup, true);
                DoNestedCommand(cmd, cancelToken);
            }

            // Delete the construction cubby
            var deleteCmd = new DeleteCommand(Facade, _construction.WhoHoldsMe, DeletionMode.DeleteInstance);
            DoNestedCommand(deleteCmd, cancelToken);

            RequestDirtSweep();
        }

        public override string Description
        {
            get => CommandStrings.Convert_Point_Group_to_Feature;
            set { }
        }
    }
}
