/*
 * Reverses a dimension feature's two inputs by exchanging the toys held by the two cubbies in its
 * input bucket. Do records each cubby with its original toy, swaps the toys and marks the feature
 * dirty. Undo puts each original toy back into its own cubby. A locked feature makes Do throw,
 * while a missing bucket only sets LastResult to false.
 */
using System;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class ReverseDimensionInputCommand : CommandBase
    {
        private readonly DimensionFeatureToy _dimensionFeature;
        private CubbyToyPair _originalBegin;
        private CubbyToyPair _originalEnd;
        /// <summary>
        /// Set only after a reversal, so Undo knows whether the recorded pairs hold anything.
        /// </summary>
        private bool _pairsRecorded;

        public override Exception CanExecuteException
        {
            get
            {
                if (_dimensionFeature.Locked)
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                }

                return null;
            }
        }

        public override string Description { get; set; } = CommandStrings.ReverseEndpoints;

        public ReverseDimensionInputCommand(IFacade facade, DimensionFeatureToy dimFeature) : base(facade)
        {
            _dimensionFeature = dimFeature;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            var inputBucket = _dimensionFeature.GetInputBucket();
            if ((inputBucket == null) || (CanExecuteException != null))
            {
                LastResult = false;
                if (CanExecuteException != null)
                {
                    throw CanExecuteException;
                }

                return;
            }

            // Only exactly two inputs can be reversed; otherwise nothing is recorded, and Undo
            // then does nothing.
            if (inputBucket.Children.Count == 2)
            {
                var oldFirstCubby = inputBucket.Children[0];
                var oldSecondCubby = inputBucket.Children[1];

                _originalBegin = new CubbyToyPair {cubby = oldFirstCubby, toy = oldFirstCubby.GetToy()};
                _originalEnd = new CubbyToyPair {cubby = oldSecondCubby, toy = oldSecondCubby.GetToy()};
                _pairsRecorded = true;

                // Both toys are detached before either is attached, so each cubby is empty when it
                // receives the other's toy. Example: a first cubby holding P and a second holding
                // Q end up holding Q and P.
                oldFirstCubby.DetachToy();
                oldSecondCubby.DetachToy();

                oldFirstCubby.AttachToy(_originalEnd.toy);
                oldSecondCubby.AttachToy(_originalBegin.toy);

                Building.ComputeEngine.MarkDirty(_dimensionFeature, false);
            }

            // The sweep is requested even when the bucket had some other number of inputs and
            // nothing changed.
            RequestDirtSweep();
        }

        public override void Undo()
        {
            if (!_pairsRecorded)
            {
                return;
            }

            // Uses the same detach-then-attach order as Do, returning P to the first cubby and Q
            // to the second.
            _originalBegin.cubby.DetachToy();
            _originalEnd.cubby.DetachToy();

            _originalBegin.cubby.AttachToy(_originalBegin.toy);
            _originalEnd.cubby.AttachToy(_originalEnd.toy);

            Building.ComputeEngine.MarkDirty(_dimensionFeature, false);
            RequestDirtSweep();
        }
    }
}
