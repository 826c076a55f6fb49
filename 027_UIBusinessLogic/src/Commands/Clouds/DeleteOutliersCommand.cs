/*
 * Deletes outlier points from the clouds feeding each IDeleteOutlierPoints toy as one command.
 * CloudWithInputs inputs are finalized first by a single nested FinalizeCloudsCommand. Then, for
 * each toy, its clouds are held under upgradeable read locks while the toy computes one index list
 * per cloud. Each list is applied under a write lock and a CloudDeletionInfo is kept for it.
 * Clouds flagged in full are not trimmed; they are collected, and their first holders are removed
 * by a nested DeleteCommand. Undo reverses these stages in the opposite order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Clouds
{
    public class DeleteOutliersCommand : CommandBase
    {
        private readonly List<CloudDeletionInfo> _deletionInfos;
        private DeleteCommand _deleteCommand;
        private FinalizeCloudsCommand _finalizeCommand;
        private readonly Dictionary<ScanPassToy, List<CloudSelectionVolume>> _addedFilters;

        public DeleteOutliersCommand(IFacade facade, List<IDeleteOutlierPoints> inputToys, double outlierThreshold) : base(facade)
        {
            InputToys = inputToys;
            OutlierThreshold = outlierThreshold;
            _deletionInfos = new List<CloudDeletionInfo>();
            _addedFilters = new Dictionary<ScanPassToy, List<CloudSelectionVolume>>();
        }

        public override Exception CanExecuteException => null;

        public override string Description { get; set; } = Strings.Delete_Outliers;

        public List<IDeleteOutlierPoints> InputToys { get; set; }

        public double OutlierThreshold { get; set; }

        public override void Do(CancellationToken cancelToken = default)
        {
            List<Cloud> cloudsToDelete = new List<Cloud>();
            List<CloudWithInputs> cloudsToPromote = new List<CloudWithInputs>();
           
            foreach (var contributor in InputToys)
            {
                cloudsToPromote.AddRange(contributor.GetInputClouds().OfType<CloudWithInputs>());
            }
            
            if (cloudsToPromote.Count > 0)
            {
                // Distinct because several toys can share an input cloud, which must be finalized
                // only once.
                _finalizeCommand = new FinalizeCloudsCommand(Facade, cloudsToPromote.Distinct().ToList());
                DoNestedCommand(_finalizeCommand, cancelToken);
            }

            foreach (var inputToy in InputToys)
            {
                // Held for the whole toy so the clouds stay readable between computing indices and
                // deleting them; the write locks below are taken while these are still held.
                List<ScopedUpgradeableReadLock> localLocks = new List<ScopedUpgradeableReadLock>();

                List<Cloud> _outlierTarget = inputToy.GetInputClouds();

                if (_outlierTarget.Count == 0) continue;

                foreach (Cloud outlierClood in _outlierTarget)
                {
                    localLocks.Add(new ScopedUpgradeableReadLock(outlierClood.GetLockObject()));
                }

                // The result is positional: outliers[i] belongs to _outlierTarget[i].
                List<List<int>> outliers = inputToy.GetOutlierIndices(Building, _outlierTarget, OutlierThreshold);

                for (int i = 0; i < _outlierTarget.Count; i++)
                {
                    var target = _outlierTarget[i];
                    // A cloud already queued for whole deletion by an earlier toy is skipped, so
                    // it is neither trimmed nor queued twice.
                    if (cloudsToDelete.Contains(target)) continue;
                    var outlierIndices = outliers[i];
                    if (outlierIndices.Count == 0) continue;

                    // Example: a 500-point cloud with 500 flagged goes to cloudsToDelete with no
                    // CloudDeletionInfo; with 499 flagged it is trimmed to one point.
                    if (outlierIndices.Count == target.PointCount)
                    {
                        cloudsToDelete.Add(target);
                        continue;
                    }

                    using (new ScopedWriteLock(target.GetLockObject()))
                    {
                        var deletionInfo = target.DeleteIndices(outlierIndices);
                        _deletionInfos.Add(deletionInfo);
                        Building.ComputeEngine.MarkDirty(target, false);
                    }
                }

                // Released only after every deletion for this toy, before the next toy's clouds
                // are locked.
                foreach (ScopedUpgradeableReadLock readLock in localLocks)
                {
                    readLock.Dispose();
                }
               
            }

            if (cloudsToDelete.Count > 0)
            {
                _deleteCommand = new DeleteCommand(Facade, cloudsToDelete.Select(t => t.GetFirstHolderOfMe()),
                    DeletionMode.Default);
                DoNestedCommand(_deleteCommand, cancelToken);
            }

            RequestDirtSweep();
        }

        public override void Undo()
        {
            // Holders come back first, then points are re-added, then finalization is undone.
            _deleteCommand?.Undo();

            foreach (var deletionInfo in _deletionInfos)
            {
                deletionInfo.Cloud.AddDataInCloud(deletionInfo.CloudData);
            }

            _finalizeCommand?.Undo();
        }
    }
}
