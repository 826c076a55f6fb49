/*
 * Switches voxelization and the desired voxel size on a set of CloudWithInputs as one command.
 * Each cloud maps to the settings still to apply. RevoxelizeClouds applies them and stores the
 * cloud's previous settings in their place, so Do, Undo and Redo all make the same call and each
 * flips the cloud between its two states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Clouds
{
    public class RevoxelizeCloudCommand : CommandBase
    {
        /// <summary>
        /// Per cloud, the (voxelize, size) pair that the next RevoxelizeClouds call will apply.
        /// </summary>
        public Dictionary<CloudWithInputs, (bool, double)> CloudsToRevoxelize { get; }
        public double NewVoxelSize { get; }
        public bool NewVoxelState { get; }
        /// <summary>
        /// Cleared when Do finds nothing to change, so no undo entry is kept.
        /// </summary>
        private bool _isUndoable = true;

        public RevoxelizeCloudCommand(IFacade facade, IEnumerable<CloudWithInputs> cloudsToRevoxelize, bool newVoxelState, double newVoxelSize) 
            : base(facade)
        {
            CloudsToRevoxelize = new Dictionary<CloudWithInputs, (bool, double)>();

            foreach (var c in cloudsToRevoxelize)
            {
                CloudsToRevoxelize[c] = (newVoxelState, newVoxelSize);
            }

            NewVoxelSize = newVoxelSize;
            NewVoxelState = newVoxelState;
        }

        public override Exception CanExecuteException => null;

        protected override bool Undoable => _isUndoable;

        public override void Do(CancellationToken cancelToken = default)
        {
            // Drops locked clouds and clouds already at the requested settings. A cloud matching
            // both is removed twice; Remove on a missing key returns false and changes nothing.
            foreach (var cloud in CloudsToRevoxelize.Keys.ToList())
            {
                if (cloud.Locked)
                {
                    CloudsToRevoxelize.Remove(cloud);
                }
                if (cloud.Voxelize == NewVoxelState && cloud.DesiredVoxelSize == NewVoxelSize)
                {
                    CloudsToRevoxelize.Remove(cloud);
                }
            }

            if (CloudsToRevoxelize.Count == 0)
            {
                _isUndoable = false;
                return;
            }
            
            RevoxelizeClouds();
        }

        public override void Undo()
        {
            RevoxelizeClouds();
        }

        public override void Redo()
        {
            RevoxelizeClouds();
        }

        private void RevoxelizeClouds()
        {
            // Component selection is cleared before the settings change.
            Facade.SelectionManager.ClearComponentSelection(false, true);

            foreach (var cloud in CloudsToRevoxelize.Keys.ToList())
            {
                bool oldVoxelState = cloud.Voxelize;
                double oldVoxelSize = cloud.DesiredVoxelSize;

                // swap values
                var toSet = CloudsToRevoxelize[cloud];
                // Example: a cloud at (false, 0.5) with entry (true, 1.0) ends at (true, 1.0), and
                // the entry becomes (false, 0.5), which the next call restores.
                CloudsToRevoxelize[cloud] = (oldVoxelState, oldVoxelSize);
                cloud.Voxelize = toSet.Item1;
                cloud.DesiredVoxelSize = toSet.Item2;

                // With voxelization off both before and after, only the size changed, so the view
                // is refreshed instead of marking the cloud dirty.
                if (oldVoxelState == false && cloud.Voxelize == false)
                {
                    Facade.RequestRefresh(Facade.ViewModelManager.ViewModelForToy(cloud));
                }
                else
                {
                    Building.ComputeEngine.MarkDirty(cloud, false);
                }
            }

            RequestDirtSweep();
        }

        /// <summary>
        /// User presented description of command.
        /// </summary>
        public override string Description
        {
            get => CommandStrings.Revoxelize;
            set { }
        }
    }
}
