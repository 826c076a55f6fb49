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
    /// Renames the actual toy of each best-fit pair to its nominal toy's name.
    /// </summary>
    public class RenameActualsForAlignmentCommand : RenameActualsToMatchNominalsCommandBase
    {

        private readonly Alignment _bestFitAlignmentToy;

        /// <summary>
        /// Without forceCreation, an alignment with no actual bucket yields null, and BeforeDo then
        /// refuses to run.
        /// </summary>
        protected override InputBucket Container => _bestFitAlignmentToy?.GetActualInputBucket(addIfNeeded: false);

        // Ensure that the Command is unable to execute if the alignment is user-locked
        public override Exception CanExecuteException
        {
            get
            {
                if (!_bestFitAlignmentToy.Locked)
                    return null;

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        /// <summary>
        /// Provides a description of the current Command.
        /// </summary>
        public override string Description { get; set; } = CommandStrings.RenameActualsToMatchNominals;

        public RenameActualsForAlignmentCommand(IFacade facade, Alignment bestFitAlignmentToy) : base(facade)
        {
            _bestFitAlignmentToy = bestFitAlignmentToy;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            if (!BeforeDo()) // Will call undo on command if exception is thrown
                return;

            // Cache the siblings for all nominals that we're going to rename
            var bestFitBehavior = _bestFitAlignmentToy.Behavior as AlignmentBestFit;
            var fitPairs = bestFitBehavior.FitPairs;
            // With no fit pairs nothing is renamed, and AfterDo is skipped too.
            if (fitPairs?.Any() != true)
                return;

            var fitPairsList = fitPairs.ToList();
            foreach (var fitPair in fitPairsList)
            {
                Toy actual = fitPair.actualToy;
                if(fitPair.nominalToy != null && actual != null)
                {
                    PutAllSiblingsInDictionary(actual);
                }
            }

            // Remove any nominals we're going to rename out of the rename List
            foreach (var fitPair in fitPairsList)
            {
                // Nominals keep their names: taking them out of the cache keeps them off the GUID
                // step and out of AfterDo's restore.
                if (fitPair.nominalToy != null && _originalNames.ContainsKey(fitPair.nominalToy))
                    _originalNames.Remove(fitPair.nominalToy);
            }

            // Rename all pieces to Guids
            RenameToysToGuids();

            // then rename them to what they should be
            foreach (var fitPair in fitPairsList)
            {
                Toy actual = fitPair.actualToy;
                Toy nominal = fitPair.nominalToy;
                if(nominal != null && actual != null)
                {
                    FindUniqueNameAndChange(actual, nominal.Name);
                }
            }

            // a little bit of clean-up
            AfterDo();
        }
    }
}
