using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CommandStrings = UI.Localization.CommandStrings;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Renames the actuals of a measurement cycle's result items to their nominals' names.
    /// </summary>
    public class RenameActualsForMeasurementCycleCommand : RenameActualsToMatchNominalsCommandBase
    {
        private readonly PointGroupMeasurementCycle _cycle;

        protected override InputBucket Container => _cycle;

        // Ensure that the Command is unable to execute if the measurement cycle is user-locked
        public override Exception CanExecuteException
        {
            get
            {
                if (!_cycle.Locked)
                    return null;

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        /// <summary>
        /// Provides a description of the current Command.
        /// </summary>
        public override string Description { get; set; } = CommandStrings.RenameActualsToMatchNominals;

        public RenameActualsForMeasurementCycleCommand(IFacade facade, PointGroupMeasurementCycle cycle) : base(facade)
        {
            _cycle = cycle;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // A missing container ends Do before any renaming.
            if (!BeforeDo()) // Will call undo on command if exception is thrown
                return;

            // Cache the siblings for all nominals that we're going to rename
            var cycleResultItems = _cycle.CycleResultItems;
            // With no result items nothing is renamed, and AfterDo is skipped too.
            if (cycleResultItems?.Any() != true)
                return;

            var resultItems = cycleResultItems.ToList();
            foreach (var resultItem in resultItems)
            {
                var actual = resultItem.Actual as Toy;
                if(resultItem.Nominal is Toy && actual != null)
                {
                    PutAllSiblingsInDictionary(actual);

                    // Extra entities of a result item get siblings cached too; they receive the
                    // nominal name plus "*".
                    var entitiesToDelete = resultItem.EntitiesToDelete?.ToList();
                    if(entitiesToDelete != null)
                    {
                        foreach(var entity in entitiesToDelete)
                        {
                            if (entity != actual)
                                PutAllSiblingsInDictionary(entity);
                        }
                    }
                }
            }

            // Remove any nominals we're going to rename out of the rename List
            foreach (var resultItem in resultItems)
            {
                // Nominals keep their names: taking them out of the cache keeps them off the GUID
                // step and out of AfterDo's restore.
                if (resultItem.Nominal is Toy && _originalNames.ContainsKey(resultItem.Nominal as Toy))
                    _originalNames.Remove(resultItem.Nominal as Toy);
            }

            // Rename all pieces to Guids
            RenameToysToGuids();

            // then rename them to what they should be
            foreach (var resultItem in resultItems)
            {
                var actual = resultItem.Actual as Toy;
                var nominal = resultItem.Nominal as Toy;
                if(nominal != null && actual != null)
                {
                    // The actual is renamed first so it takes the plain nominal name ahead of its
                    // extra entities.
                    FindUniqueNameAndChange(actual, nominal.Name);
                    var entitiesToDelete = resultItem.EntitiesToDelete?.ToList();
                    if(entitiesToDelete != null)
                    {
                        foreach(var entity in entitiesToDelete)
                        {
                            if (entity != actual)
                                FindUniqueNameAndChange(entity, nominal.Name + "*");
                        }
                    }
                }
            }

            // a little bit of clean-up
            AfterDo();
        }
    }
}
