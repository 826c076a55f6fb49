using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands.DeletionImpacts
{
    /// <summary>
    /// Before measurement cycles are deleted, moves each surviving point group measurement's
    /// selected cycle onto a cycle that is not being deleted.
    /// </summary>
    public class DeletingSelectedMeasurementCycle : CommandBase
    {
        #region Overrides of CommandBase
        private List<SetSelectedPointGroupMeasurementCycle> _setSelected;
        private readonly IEnumerable<Toy> _toysToDelete;
        private readonly IEnumerable<PointGroupMeasurementCycle> _measurementCycles;

        /// <inheritdoc />
        public override Exception CanExecuteException { get { return null; } }

        /// <summary>
        /// Initialize a deleting selected measurement cycle command
        /// </summary>
        /// <param name="facade"></param>
        /// <param name="toysToDelete"></param>
        /// <param name="measurementCycles"></param>
        public DeletingSelectedMeasurementCycle(IFacade facade, IEnumerable<Toy> toysToDelete, IEnumerable<PointGroupMeasurementCycle> measurementCycles) : base(facade)
        {
            _toysToDelete = toysToDelete;
            _measurementCycles = measurementCycles;
        }

        /// <inheritdoc />
        public override void Do(CancellationToken cancelToken = default)
        {
            // Rebuilt on every Do so a repeated Do does not keep nested commands from an earlier
            // run.
            _setSelected = new List<SetSelectedPointGroupMeasurementCycle>();

            //Get the PointGroupMeasurement whose toys we are going to delete.
            //these are the input to the assets we are deleting
            var pointGroupMeasurements = _measurementCycles
                .Select(t => (PointGroupMeasurement)t.GetFirstComputableForWhichIAmAnInput()).Distinct().ToList();

            //We only need to change the selected asset item if there 
            //are siblings of its assetItems that are not going to be deleted and can be selected instead.
            foreach (var affectedPointGroupMeasurement in pointGroupMeasurements)
            {
                //Never change a selected point group toy if the point group toy is being deleted
                if (_toysToDelete.Contains(affectedPointGroupMeasurement))
                {
                    // The parent is being deleted too, so its selection does not need to move.
                    continue;
                }

                //For this asset, get the list of measurement cycles the user is trying to delete
                var shouldDelete = _measurementCycles.Where(m => IsCycleUnderPointGroupMeasurement(affectedPointGroupMeasurement, m)).ToList();

                // The list is copied again so the nested command owns its own list.
                var setSelected = new SetSelectedPointGroupMeasurementCycle(Facade, affectedPointGroupMeasurement, shouldDelete.ToList());
                DoNestedCommand(setSelected, cancelToken);
                // Only nested commands that really changed the selection are kept, so Undo
                // restores just those.
                if (setSelected.LastResult)
                {
                    _setSelected.Add(setSelected);
                }
            }
        }

        /// <inheritdoc />
        public override void Undo()
        {
            foreach (var setSelected in _setSelected)
            {
                setSelected.Undo();
            }
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// A cycle belongs to a parent when that parent is the first computable it is an input to.
        /// </summary>
        private static bool IsCycleUnderPointGroupMeasurement(PointGroupMeasurement parent, PointGroupMeasurementCycle cycle)
        {
            return cycle.GetFirstComputableForWhichIAmAnInput() == parent;
        }
        #endregion

        #region Public Propertoes

        /// <inheritdoc />
        public sealed override string Description { get; set;}

        #endregion
    }

    /// <summary>
    /// Describes the command that sets the selected measurement cycle in the point group measurement based upon toys being deleted
    /// Used for retaining the state of the drop down boxes in the toy that represent measurement cycles
    /// </summary>
    internal class SetSelectedPointGroupMeasurementCycle : CommandBase
    {
        #region Properties
        /// <inheritdoc />
        public override Exception CanExecuteException { get { return null; } }
        /// <summary>
        /// The affected parent for undo/redo
        /// </summary>
        public PointGroupMeasurement AffectedParent { get; }
        #endregion

        #region Fields
        /// <summary>
        /// Cycles of AffectedParent that are being removed; the new selection must not be one of
        /// them.
        /// </summary>
        private readonly List<PointGroupMeasurementCycle> _cyclesBeingDeleted; 
        private PointGroupMeasurementCycle _previousSelectedCycle;
        #endregion

        #region Constructors
        public SetSelectedPointGroupMeasurementCycle(IFacade facade, PointGroupMeasurement affectedParent, List<PointGroupMeasurementCycle> cyclesBeingDeleted) : base(facade)
        {
            AffectedParent = affectedParent;
            _cyclesBeingDeleted = cyclesBeingDeleted;
        }
        #endregion

        #region CommandBase Implementations
        /// <inheritdoc />
        public override void Do(CancellationToken cancelToken = default)
        {
            // Example: with cycles [A,B,C,D], C selected and B,C deleted, the backward walk starts
            // at index 1 (B), steps to 0 and selects A. If A were deleted too, the walk reaches -1
            // and the forward walk picks D. With every cycle deleted, the selection becomes null.
            var effectedPointGroup = (IPointGroupMeasurementViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(AffectedParent);

            //Set _previousSelectedCycle so we can undo it
            _previousSelectedCycle = effectedPointGroup.MeasurementCycleViewModels.SelectedCycle;

            //Do nothing if the selected cycle is not being deleted
            if (_cyclesBeingDeleted.All(c => c != _previousSelectedCycle))
            {
                // LastResult false tells the outer command there is nothing to undo here.
                LastResult = false;
                return;
            }

            //We want to select the asset immediately ahead of this toy. 
            //Start by finding toy and where it is in its bucket
            int indexOfNewToy = _previousSelectedCycle.GetFirstHolderOfMe().IndexInParent() - 1;
            
            //Move back until we find an asset item that is not being deleted
            for (; _cyclesBeingDeleted.Contains(GetCycleAtIndex(indexOfNewToy)); indexOfNewToy -= 1)
            {
            }

            //If we hit the root toy, it is better to select an asset that isn't being deleted. 
            //First try the assets before it, then the ones after it
            if (indexOfNewToy == -1 && _cyclesBeingDeleted.Count < GetPointGroupMeasurementCycles.Count())
            {
                //Start at 0
                indexOfNewToy = 0;

                //Move forward until we find an asset item that is not under the toy
                for (; _cyclesBeingDeleted.Contains(GetCycleAtIndex(indexOfNewToy)); indexOfNewToy += 1)
                {
                }
            }

            //Set the selected to cycle at new index
            effectedPointGroup.MeasurementCycleViewModels.SelectedCycle = GetCycleAtIndex(indexOfNewToy);
        }

        /// <summary>
        /// Out-of-range indexes, including -1, return null instead of throwing.
        /// </summary>
        private PointGroupMeasurementCycle GetCycleAtIndex(int index)
        {
            return GetPointGroupMeasurementCycles.ElementAtOrDefault(index);
        }
        
        /// <summary>
        /// Cycles are read live from the cycle bucket each time, in bucket order, which is the
        /// order the index walk uses.
        /// </summary>
        private IEnumerable<PointGroupMeasurementCycle> GetPointGroupMeasurementCycles => AffectedParent.GetCycleBucket().Children.Select(c => c.Data).OfType<PointGroupMeasurementCycle>();

        /// <inheritdoc />
        public override void Undo()
        {
            var effectedMeasurementAsset = (IPointGroupMeasurementViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(AffectedParent);
            effectedMeasurementAsset.MeasurementCycleViewModels.SelectedCycle = _previousSelectedCycle;
        }

        /// <inheritdoc />
        public sealed override string Description { get; set; }
        #endregion
    }
}
