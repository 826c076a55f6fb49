/*
 * Adds a GDTCheckToy to the checks bucket of a MetrologyBuildingToy holder as one undoable step,
 * creating that bucket first if it is missing. When the check carries cross-section or
 * opposed-points criteria, nested commands then seed their tolerances from the current GDTSettings
 * profile. Do records which cubbies it created. The first Undo deletes exactly those cubbies
 * through one DeleteCommand, and later Undo and Redo calls replay that same command. Redo
 * therefore expects Undo to have run at least once.
 */
using System;
using System.Threading;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using GARSALIA.Data.Framework;
using GARSALIA.Core;
using UI.BusinessLogic.Base;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    public class AddGDTCheckCommand : CommandWithToyResult<GDTCheckToy>
    {
        /// <summary>
        /// Created on the first Undo and reused afterwards, so each later undo or redo replays the
        /// same deletion instead of building a new one.
        /// </summary>
        private DeleteCommand _deleteCmd;
        private Cubby _cubbyCreated;
        /// <summary>
        /// Set only when Do had to create the checks bucket. It is null when the bucket already
        /// existed, so Undo leaves a pre-existing bucket in place.
        /// </summary>
        private Cubby _gdtBucketCreated;

        #region Static Methods
        public static bool CanExecute(IGDTBucket holder)
        {
            return InnerCanExecuteException(holder) == null;
        }

        /// <summary>
        /// Returns why the command cannot run, or null. A holder that is not a
        /// MetrologyBuildingToy, including null, gives InvalidOperationException, and a locked
        /// holder gives a CommandFailureException.
        /// </summary>
        private static Exception InnerCanExecuteException(IGDTBucket holder)
        {
            var thingWithGdtBucket = holder as MetrologyBuildingToy;
            if (thingWithGdtBucket == null)
            {
                return new InvalidOperationException();
            }

            if (thingWithGdtBucket.Locked)
            {
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }

            return null;
        }

        #endregion

        #region Properties
        public override Exception CanExecuteException => InnerCanExecuteException(GdtBucketHolder);


        public GDTCheckToy CheckToy { get; }
 
        public IGDTBucket GdtBucketHolder { get; }

        #endregion

        public AddGDTCheckCommand(IFacade facade, GDTCheckToy checkToy, IGDTBucket gdtBucketHolder)
            : base(facade)
        {
            CheckToy = checkToy;
            GdtBucketHolder = gdtBucketHolder;
        }

        
        #region Command

        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;
            
            // The cast cannot fail here because the check above already rejected holders that are
            // not MetrologyBuildingToy.
            var gdtBucketResult = GetOrAddInputBucketSynchronously((MetrologyBuildingToy)GdtBucketHolder, PrescribedChild.checks, cancelToken);
            var gdtBucket = gdtBucketResult.cubby;
            _gdtBucketCreated = gdtBucketResult.isNew ? gdtBucket : null;
            
            // Only geometry constructions supply a Behavior for choosing the default zone type;
            // other holders leave the check's zone type as it is.
            if (GdtBucketHolder is GeometryConstruction gc)
            {
                CheckToy.SetDefaultZoneTypeBasedOnBehavior(gc.Behavior);
            }
            // The check copies the holder's frozen state before it is added to the building.
            CheckToy.IsFrozen = GdtBucketHolder.IsFrozen;
            _cubbyCreated = Facade.Building.AddToy(gdtBucket, CheckToy.DescriptiveName, CheckToy);

            AddToUndo(_cubbyCreated, cancelToken);
            // A check can implement both criteria interfaces, in which case both nested tolerance
            // commands run.
            if (CheckToy is IHaveGDTCrossSectionCriteria)
            {
                var command = new SetGDTCrossSectionCriteriaToleranceCommand(Facade,
                    CheckToy.YieldList(), OverwriteSettingsProfile<GDTSettings>.Instance.CrossSectionCriteriaTolerance);

                DoNestedCommand(command, cancelToken);
            }

            if (CheckToy is IHaveGDTOpposedPointsCriteria)
            {
                var command = new SetGDTOpposedPointsCriteriaToleranceCommand(Facade,
                    CheckToy.YieldList(), OverwriteSettingsProfile<GDTSettings>.Instance.OpposedPointsCriteriaTolerance);

                DoNestedCommand(command, cancelToken);
            }
            PostChangesToToy(CheckToy, true);
        }

        public override void Undo()
        {
            if (_deleteCmd == null)
            {
                // When Do created the bucket, it is deleted together with the check, which removes
                // everything Do added.
                var cubbies = new[] {_cubbyCreated};
                if (_gdtBucketCreated != null)
                {
                    cubbies = new[] {_gdtBucketCreated, _cubbyCreated};
                }
                _deleteCmd = new DeleteCommand(Facade, cubbies);
                DoNestedCommand(_deleteCmd, CancellationToken.None);
            }
            else
            {
                _deleteCmd.Redo();
            }
            RequestDirtSweep();
        }

        public override void Redo()
        {
            _deleteCmd.Undo();
            PostChangesToToy(CheckToy, true, true);
        }
        public override string Description { get; set; }
        #endregion
    }
}
