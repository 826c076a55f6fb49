/*
 * Removes noisy points from a set of clouds as one undoable command. Do first finalizes any
 * CloudWithInputs through a nested FinalizeCloudsCommand. Then, under each cloud's write lock, it
 * asks CloudNoiseReduction for outlier indices, deletes them and keeps the returned
 * CloudDeletionInfo. Clouds that lose every point also have their first holder removed by a nested
 * DeleteCommand. Undo and Redo replay these three stages in mirrored order, and ReshaperListener
 * links the progress callback to the dialog and to the cancellation token stored before the work
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Clouds
{
    public class DeleteCloudNoiseCommand : CommandBase
    {
        /// <summary>
        /// Not readonly because Do replaces it with the clouds FinalizeCloudsCommand produced, so
        /// the noise pass runs on those rather than on the inputs.
        /// </summary>
        private List<Cloud> _cloudsToClean;
        /// <summary>
        /// One entry per cloud that actually lost points, in processing order; Undo re-adds them
        /// and Redo deletes them again.
        /// </summary>
        private readonly List<CloudDeletionInfo> _deletionInfos;
        private readonly double _parameter;
        private DeleteCommand _deleteCommand;
        private FinalizeCloudsCommand _finalizeCommand;
        private readonly ReshaperListener _reshaperListener;

        public DeleteCloudNoiseCommand(IFacade facade, List<Cloud> clouds, double parameter) : base(facade)
        {
            _reshaperListener = new ReshaperListener();
            _cloudsToClean = clouds;
            _parameter = parameter;
            _deletionInfos = new List<CloudDeletionInfo>();
        }

        /// <summary>
        /// Returns the failure for the first cloud whose points can't be deleted, and null when all
        /// pass or the list is empty.
        /// </summary>
        public override Exception CanExecuteException
        {
            get
            {
                foreach (var cloud in _cloudsToClean)
                {
                    if (!cloud.CanPointsBeDeleted(Building, out var reason))
                    {
                        return new CommandFailureException(reason.Translate());
                    }
                }

                return null;
            }
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // Stored before any work so the callback handed to the noise reduction can report a
            // cancellation.
            _reshaperListener.NoiseCancelToken = cancelToken;

            if (CanExecuteException != null) throw CanExecuteException;
            var inputClouds = _cloudsToClean.OfType<CloudWithInputs>().ToList();
            if (inputClouds.Count > 0)
            {
                _finalizeCommand = new FinalizeCloudsCommand(Facade, inputClouds);
                DoNestedCommand(_finalizeCommand, cancelToken);
                _cloudsToClean = _finalizeCommand.FinalizedClouds;
            }

            // Holders of clouds whose every point is an outlier; they are deleted as a whole after
            // the loop.
            List<Cubby> _replacedCubbies = new List<Cubby>();

            foreach (var cloud in _cloudsToClean)
            {
                if (!cloud.IsDisconnected())
                {
                    using (new ScopedWriteLock(cloud.GetLockObject()))
                    {
                        // The double parameter is truncated to uint, so 3.9 becomes 3. A null
                        // result skips the cloud with nothing recorded.
                        List<int> outliersToDelete = ProviderStubHub.CloudOperations.CloudNoiseReduction((uint)_parameter, cloud.GetAllPointsInCloudFrameAsReference(), _reshaperListener.NoiseProgressCallback);

                        if (outliersToDelete == null) continue;
                        // When every point is flagged the holder is queued for deletion, yet the
                        // points are still deleted and recorded below as well.
                        if (outliersToDelete.Count == cloud.PointCount)
                        {
                            lock (_replacedCubbies)
                            {
                                _replacedCubbies.Add(cloud.GetFirstHolderOfMe());
                            }
                        }

                        if (outliersToDelete.Count > 0)
                        {
                            var deletionInfo = cloud.DeleteIndices(outliersToDelete);
                            _deletionInfos.Add(deletionInfo);
                            Building.ComputeEngine.MarkDirty(cloud, false);
                        }
                    }
                }
            }

            if (_replacedCubbies.Count > 0)
            {
                _deleteCommand = new DeleteCommand(Facade, _replacedCubbies);
                DoNestedCommand(_deleteCommand, cancelToken);
            }

            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Reverse of Do: holders come back first, then points are re-added, then finalization
            // is undone.
            _deleteCommand?.Undo();

            foreach (var deletionInfo in _deletionInfos)
            {
                using (new ScopedWriteLock(deletionInfo.Cloud.GetLockObject()))
                {
                    deletionInfo.Cloud.AddDataInCloud(deletionInfo.CloudData);
                    Building.ComputeEngine.MarkDirty(deletionInfo.Cloud, false);
                }
            }

            _finalizeCommand?.Undo();

            RequestDirtSweep();
        }

        public override void Redo()
        {
            _finalizeCommand?.Redo();

            foreach (var deletionInfo in _deletionInfos)
            {
                var cloud = deletionInfo.Cloud;
                using (new ScopedWriteLock(cloud.GetLockObject()))
                {
                    // Indices are recomputed from the stored points, so the deletion targets the
                    // same points wherever AddDataInCloud placed them.
                    var indices = cloud.GetIndicesFromPoints(deletionInfo.CloudData.Points);
                    cloud.DeleteIndices(indices);
                    Building.ComputeEngine.MarkDirty(cloud, false);
                }
            }

            _deleteCommand?.Redo();

            RequestDirtSweep();
        }

        /// <summary>
        /// User presented description of command.
        /// </summary>
        public override string Description
        {
            get => Strings.DeleteCloudNoise;
            set { }
        }

        public override IUpdateProgressViewModel ProgressUpdater => _reshaperListener;

        public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

        public override bool IsCancelable => true;
    }

    public class ReshaperListener : ProgressUpdater
    {
        public CancellationToken NoiseCancelToken { get; set; }

        /// <summary>
        /// Reports the step rounded to the nearest whole number out of 101 (42.6 reports 43).
        /// Returns true once cancellation has been requested, which asks the caller to stop.
        /// </summary>
        public bool NoiseProgressCallback(double iCurrentStepi)
        {
            UpdateProgress(Convert.ToUInt32(iCurrentStepi), 101);

            if (NoiseCancelToken.IsCancellationRequested)
            {
                return true;
            }
            return false;
        }
    }
}
