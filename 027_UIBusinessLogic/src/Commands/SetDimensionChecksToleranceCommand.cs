/*
 * Gives several dimension checks the same new tolerance as one undoable step. Do takes a snapshot
 * of each check's current tolerance and runs a composite of ReorderIfNeededCommands, built for
 * checks whose old and new tolerances are both plus-minus-without-nominal or both limit types. It
 * then adjusts the new plus-minus tolerance's Minus when the lower bound would drop below zero and
 * assigns the one tolerance object to each check. Undo puts the snapshot back, undoes the reorder
 * composite and updates the GDT bucket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GDT;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class SetDimensionChecksToleranceCommand : GDTCommandBase
    {
        private readonly GDTDimensionTol _newTolerance;
        private UI.Interfaces.Commands.Base.ICommandBase _reorderCommand;
        private SetPropertyOrFieldCommand _setProp;
        private Dictionary<GDTCheckDimensionToy, GDTDimensionTol> _previousTolerances;
        /// <summary>
        /// Rebuilt on every access by filtering CheckToys, which the constructor fills only with
        /// dimension checks.
        /// </summary>
        public List<GDTCheckDimensionToy> DimensionChecks => CheckToys.OfType<GDTCheckDimensionToy>().ToList();

        public SetDimensionChecksToleranceCommand(IFacade facade, IList<GDTCheckDimensionToy> dimensionChecks,
            GDTDimensionTol newTolerance) : base(facade, new List<GDTCheckToy>(dimensionChecks))
        {
            _newTolerance = newTolerance;
        }

        private void SetTolerance(GDTCheckDimensionToy checkToy,
            GDTDimensionTol value)
        {
            checkToy.Tolerance = value;
        }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // The keys are the checks themselves, so a check passed twice makes ToDictionary
            // throw.
            _previousTolerances = DimensionChecks.ToDictionary(t => t, t => t.Tolerance);
            _reorderCommand = GetReorderCommand(cancelToken);
            // GetReorderCommand always returns a GenericCommand, so this runs even when no check
            // needed a reorder command. It is done directly, not as a nested command.
            _reorderCommand?.Do(cancelToken);

            foreach (var check in DimensionChecks)
            {
                var oldTol = check.Tolerance as GDTDimensionTolPlusMinus;
                if (oldTol != null)
                {
                    var newTol = _newTolerance as GDTDimensionTolPlusMinus;
                    if (newTol != null)
                    {
                        // When Nominal minus |Minus| is below zero, Minus is set to -Nominal. For
                        // example, Nominal 2 and Minus 3 give 2 - 3 = -1, so Minus becomes -2 and
                        // the bound becomes 0. The change is made on the shared _newTolerance, so
                        // later checks find the condition already false.
                        if (newTol.Nominal - Math.Abs(newTol.Minus) < 0)
                        {
                            _setProp = new SetPropertyOrFieldCommand(Facade, _newTolerance, "Minus", newTol.Nominal * (-1), null);
                            _setProp.Do(cancelToken);
                        }
                    }
                }
            }

            // Every check receives the same tolerance instance.
            DimensionChecks.ForEach(d => SetTolerance(d, _newTolerance));
            UpdateGDTBucket();
        }

        public override void Undo()
        {
            // The previous tolerance objects are put back before the reorder composite is undone.
            _previousTolerances.ForEach(d => SetTolerance(d.Key, d.Value));
            _reorderCommand.Undo();
            UpdateGDTBucket();
        }

        public override string Description { get; set; }

        private ICommandBase GetReorderCommand(CancellationToken cancelToken)
        {
            var compositeCmd = new GenericCommand(Facade);
            // A check yields null, and is filtered out, when its old and new tolerance types
            // differ or are neither of the two pairings handled here.
            List<ReorderIfNeededCommand> reorderCmds = DimensionChecks.Select(dimensionCheck =>
            {
                var plusMinus = dimensionCheck.Tolerance as GDTDimensionTolPlusMinusNoNominal;
                if (plusMinus != null)
                {
                    var newPlusMinus = _newTolerance as GDTDimensionTolPlusMinusNoNominal;
                    if (newPlusMinus != null)
                    {
                        var minusField = newPlusMinus.GetPropOrField("Minus");
                        var plusField = newPlusMinus.GetPropOrField("Plus");
                        var oldPlus = plusMinus.Plus;
                        // The field that differs from the old tolerance is passed last. If Plus is
                        // unchanged within tolerance, Minus is taken as the edited field;
                        // otherwise Plus is.
                        if (newPlusMinus.Plus.IsEqualWithinTolerance(oldPlus))
                        {
                            return new ReorderIfNeededCommand(Facade, new List<IPropFieldEx>() { minusField, plusField },
                                _newTolerance, minusField);
                        }
                        else
                        {
                            return new ReorderIfNeededCommand(Facade, new List<IPropFieldEx>() { minusField, plusField },
                                _newTolerance, plusField);
                        }
                    }
                }
                var limitX = dimensionCheck.Tolerance as GDTDimensionTolLimit;
                if (limitX != null)
                {
                    var newLimit = _newTolerance as GDTDimensionTolLimit;     
                    if (newLimit != null)
                    {
                        var lowField = newLimit.GetPropOrField("Low");
                        var highField = newLimit.GetPropOrField("High");
                        var oldHigh = limitX.High;
                        // Limits use the same choice. With old High 5 and new High 5, Low is
                        // passed as the changed field; a new High of 6 passes High.
                        if (newLimit.High.IsEqualWithinTolerance(oldHigh))
                        {
                            return new ReorderIfNeededCommand(Facade, new List<IPropFieldEx>() { lowField, highField },
                                _newTolerance, lowField);
                        }
                        else
                        {
                            return new ReorderIfNeededCommand(Facade, new List<IPropFieldEx>() { lowField, highField },
                                _newTolerance, highField);
                        }
                    }
                }
                return null;
            }).Where(cmd => cmd != null).ToList();



            // The nested commands capture the token given to Do. OnUndo undoes them in the same
            // order in which they were done.
            compositeCmd.OnDo = async () =>
            {
                foreach (var cmd in reorderCmds)
                {
                    DoNestedCommand(cmd, cancelToken);
                }

            };
            compositeCmd.OnUndo = async () =>
            {
                foreach (var cmd in reorderCmds)
                {
                    cmd.Undo();
                }
            };
            return compositeCmd;
        }
    }
}
