/*
 * Turns CloudWithInputs clouds into plain clouds, through a menu action and an undoable command.
 * The action checks the selected toys with GetCloudsToFinalize and runs the command. The command
 * revalidates and moves each input's data into a new cloud placed beside the input's holder. It
 * then points the input's other holders at the new cloud, notifies computables that respond to
 * finalization, and deletes the input's first holder with a nested DeleteCommand. Undo and Redo
 * rely on CloudsToFinalize and the finalized list sharing order, and on the holder lists recorded
 * during Do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Clouds
{
    public class FinalizeCloudsUserAction : UserAction
    {
        public FinalizeCloudsUserAction(IFacade facade) : base(facade)
        {
        }

        /// <summary>
        /// Always adds the action; whether it is enabled is left to CanExecute.
        /// </summary>
        public static void AddUserActionsForContext(IFacade facade, List<IUserAction> actionList, List<ICubbyViewModel> cubbyVMs, List<IToyViewModel> toyVMs, List<Toy> toys)
        {
            actionList.Add(new FinalizeCloudsUserAction(facade));
        }

        /// <summary>
        /// Stops at the first toy that isn't a valid CloudWithInputs, is locked, or has inputs with
        /// differing offsets, and returns null with a reason. An empty list returns null with no
        /// reason.
        /// </summary>
        public static List<CloudWithInputs> GetCloudsToFinalize(List<Toy> toys, out string errorReason)
        {
            var offsetX1 = double.NaN;
            var offsetY1 = double.NaN;
            errorReason = null;
            var clouds = new List<CloudWithInputs>();

            if (toys.Count == 0)
            {
                return null;
            }

            foreach (var toy in toys)
            {
                if (!(toy is CloudWithInputs cloud) || !cloud.Valid)
                {
                    errorReason = BuildingStrings.Invalid_inputs;
                    return null;
                }

                if (cloud.Locked)
                {
                    errorReason = BuildingStrings.CantDeleteObjectLocked;
                    return null;
                }

                if (!cloud.GetCommonOffsetsFromInputs(out offsetX1, out offsetY1))
                {
                    errorReason = BuildingStrings.AllCloudOffsetsMustMatch;
                    return null;
                }

                clouds.Add(cloud);
            }
           
            return clouds;
        }

        protected override bool CanExecute()
        {
            var expected = ContextToys.Count;
            var clouds = GetCloudsToFinalize(ContextToys, out var reason);
            // Enabled only when every context toy passes validation.
            return clouds != null && clouds.Count == expected;
        }

        protected override async Task OnExecute()
        {
            var clouds = GetCloudsToFinalize(ContextToys, out var reason);
            OverrideSelection = null;
            FinalizeCloudsCommand command = new FinalizeCloudsCommand(Facade, clouds);
            await command.Run();
        }

        public override string MenuTitle => CommandStrings.FinalizeCloud;
    }

    public class FinalizeCloudsCommand : CommandBase
    {
        /// <summary>
        /// Same order as CloudsToFinalize; Undo and Redo pair the two lists by index.
        /// </summary>
        private List<Cloud> _finalizedClouds;
        /// <summary>
        /// For each input cloud, the holders switched to its finalized cloud; used to swap them
        /// back and forth.
        /// </summary>
        private Dictionary<CloudWithInputs, List<Cubby>> _cloudHolders;
        /// <summary>
        /// Created in Undo to remove the finalized clouds' holders; Redo undoes it to bring them
        /// back, so Redo must follow an Undo.
        /// </summary>
        private DeleteCommand _newCubsDelCmd;
        private DeleteCommand _delCmd;

        public List<CloudWithInputs> CloudsToFinalize { get; private set; }

        public FinalizeCloudsCommand(IFacade facade, List<CloudWithInputs> cloudsToFinalize) : base(facade)
        {
            CloudsToFinalize = cloudsToFinalize;
        }

        public List<Cloud> FinalizedClouds => _finalizedClouds;

        public override Exception CanExecuteException => null;

        public override void Do(CancellationToken cancelToken = default)
        {
            var building = Facade.Building;
            if (CloudsToFinalize.Count == 0)
            {
                // With nothing to do, nothing is recorded and the command is marked not undoable.
                CanUndo = false;
                return;
            }

            // Validation is repeated so commands built directly, as the nested ones are, are
            // checked too; any failure throws before data is moved.
            var clouds = FinalizeCloudsUserAction.GetCloudsToFinalize(CloudsToFinalize.ToList<Toy>(), out var reason);

            if (clouds == null || clouds.Count < CloudsToFinalize.Count)
            {
                throw new CommandFailureException(CommandStrings.AtLeastOneCloudCouldntBeFinalized + " " + reason);
            }

            _finalizedClouds = new List<Cloud>();
           
            HashSet<IRespondToCloudFinalization> commandsToUpdate = new HashSet<IRespondToCloudFinalization>();

            double offsetX = 0, offsetY = 0;
            _cloudHolders = new Dictionary<CloudWithInputs, List<Cubby>>();
            foreach (var inputCloud in CloudsToFinalize)
            {
                inputCloud.GetCommonOffsetsFromInputs(out offsetX, out offsetY);
                HashSet<INTransform> allContributors = inputCloud.GetContributors();
                // The new cloud takes the input's data and contributors with its computable
                // cleared; Undo moves the data back with MoveDataToCloud.
                Cloud finalizedCloud = inputCloud.CreateCopyByMovingData();
                finalizedCloud.SetContributors(allContributors);
                finalizedCloud.MyComputable = null;
                var holder = inputCloud.GetFirstHolderOfMe();
                
                var holderparent = holder.GetParent();
                int holderIndex = holder.IndexInParent();
                // Inserted under the same parent at the holder's index, so it appears where the
                // input did.
                building.AddToy(holderparent, string.Format(Strings.FinalizedCloudName,finalizedCloud.Name), finalizedCloud, holderIndex);
                
                _finalizedClouds.Add(finalizedCloud);
                List<Cubby> oldvalHolders = new List<Cubby>();

                var toyholders = inputCloud.WhoHoldsMe;
                // Walks holders from last down to index 1; the holder at index 0 keeps the input
                // cloud, and holders under a PlayMeasurementTarget are left alone. Example:
                // holders [A, B, C] switch C then B, and A stays.
                for (int ix = toyholders.Count - 1; ix > 0; ix--)
                {
                    Cubby holdingCubby = toyholders[ix];
                    if (holdingCubby.GetParent() is PlayMeasurementTarget) continue;
                    holdingCubby.ReplaceToy(finalizedCloud, true);
                    oldvalHolders.Add(holdingCubby);
                    AddResponderIfNecessary(holdingCubby, commandsToUpdate);
                }

                _cloudHolders.Add(inputCloud, oldvalHolders);
            }

            // Each responder is told once, after all clouds are swapped, because the HashSet drops
            // repeats.
            commandsToUpdate.ForEach(responder => responder.OnInputCloudFinalized());

            // Removes the input clouds' first holders once their data and other holders have
            // moved.
            _delCmd = new DeleteCommand(Facade, CloudsToFinalize.Select(cf => cf.GetFirstHolderOfMe()));
            DoNestedCommand(_delCmd, cancelToken);
        }

        private static void AddResponderIfNecessary(Cubby holder, HashSet<IRespondToCloudFinalization> responders)
        {
            var theFirst = holder.GetFirstComputableForWhichIAmAnInput();
            if (theFirst is IRespondToCloudFinalization f) responders.Add(f);
        }

        public override void Undo()
        {
            //restore the clouds
            for (var i = 0; i < CloudsToFinalize.Count; i++)
            {
                var source = CloudsToFinalize[i];
                // Data moves back before the input's holder is restored by undoing the deletion.
                _finalizedClouds[i].MoveDataToCloud(source);
            }

            _delCmd.Undo();
            // Captured before holders are swapped back; these holders are deleted at the end.
            var _newCubs = _finalizedClouds.Select(cld => cld.GetFirstHolderOfMe()).ToList();
            //swap back

            for (var i = 0; i < CloudsToFinalize.Count; i++)
            {
                var source = CloudsToFinalize[i];
                foreach (var holdingCubby in _cloudHolders[source])
                {
                    holdingCubby.ReplaceToy(source, true);
                }

                // Marked dirty so the input is recomputed with its data and holders restored.
                Building.ComputeEngine.MarkDirty(source, false);
            }

            _newCubsDelCmd = new DeleteCommand(Facade, _newCubs);
            DoNestedCommand(_newCubsDelCmd, CancellationToken.None);
        }

        public override void Redo()
        {
            // Restores the finalized clouds' holders before data and references move to them
            // again.
            _newCubsDelCmd.Undo();

            for (int i = 0; i < CloudsToFinalize.Count; i++)
            {
                var source = CloudsToFinalize[i];
                var finalizedCloud = _finalizedClouds[i];
                source.MoveDataToCloud(finalizedCloud);

                foreach (var holdingCubby in _cloudHolders[source])
                {
                    holdingCubby.ReplaceToy(finalizedCloud, true);
                }

                finalizedCloud.Valid = true;
            }

            // The input holders are deleted again last, mirroring Do.
            _delCmd.Redo();
        }

        /// <summary>
        /// User presented description of command.
        /// </summary>
        public override string Description
        {
            get => CommandStrings.FinalizeCloud;
            set { }
        }

    }
}
