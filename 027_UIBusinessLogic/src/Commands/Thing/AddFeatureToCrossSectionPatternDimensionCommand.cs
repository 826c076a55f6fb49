/*
 * Adds a feature to a cross-section input bucket by running a nested copy command. It then forces
 * a sweep, waits for the building's change queue, and refreshes the cross-section cut's view
 * model. Undo follows the same path in reverse. Do must have run before Undo, because Undo uses
 * the copy command that Do created.
 */
using System;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class AddFeatureToCrossSectionPatternDimensionCommand : CommandBase
    {
        private CopyCommand _copyCommand;

        /// <summary>
        /// The command is blocked only when the target bucket is locked, and then it reports the
        /// localized locked-toy failure.
        /// </summary>
        public override Exception CanExecuteException
        {
            get
            {
                if (!BucketToAddTo.Locked)
                {
                    return null;
                }
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        public CrossSectionCutToy CrossSectionCut { get; set; }

        public Cubby CubbyToAdd { get; set; }

        public InputBucket BucketToAddTo { get; set; }

        public AddFeatureToCrossSectionPatternDimensionCommand(IFacade facade, CrossSectionCutToy crossSectionCut, Cubby cubbyToAdd, InputBucket bucketToAddTo)
            : base(facade)
        {
            CrossSectionCut = crossSectionCut;
            CubbyToAdd = cubbyToAdd;
            BucketToAddTo = bucketToAddTo;
        }

        public override void Do(CancellationToken cancelToken = default)
        {
            // The lock is checked again at run time, so a direct call to Do still fails on a
            // locked bucket.
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // Yield wraps the single cubby as a one-element sequence for CopyCommand.
            _copyCommand = new CopyCommand(Facade, CubbyToAdd.Yield(), BucketToAddTo, false, -1);
            DoNestedCommand(_copyCommand, cancelToken);
            // This sweeps synchronously and drains the change queue before the refresh, so the
            // cut's view model redraws after the copied feature has been computed.
            Facade.DemandSweep(default);
            Facade.WaitForBuildingChangeQueueToCatchUp();
            Facade.RequestRefresh(Facade.ViewModelManager.ViewModelForToy(CrossSectionCut));
        }

        /// <summary>
        /// Undo reverses the stored copy command directly, then repeats the sweep, wait and refresh
        /// sequence so the view drops the removed feature.
        /// </summary>
        public override void Undo()
        {
            _copyCommand.Undo();
            Facade.DemandSweep(default);
            Facade.WaitForBuildingChangeQueueToCatchUp();
            Facade.RequestRefresh(Facade.ViewModelManager.ViewModelForToy(CrossSectionCut));
        }

        public override string Description
        {
            get => Strings.Add_Features;
            set { }
        }
    }
}
