/*
 * Deletes every geometry construction in the building's data tree whose actual physical toy is
 * missing or invalid, by removing the first holder of each through one nested DeleteCommand. The
 * static CanExecute and the instance CanExecuteException share a single check, so a user action
 * can test the condition before the command exists.
 */
using System;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology;
using UI.Localization;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using static GARSALIA.Core.LogCubby;

namespace UI.BusinessLogic.Commands
{
    public class RemoveUnMeasuredFeaturesCommand : CommandBase
    {
        public static bool CanExecute(IFacade facade)
        {
            return InnerCanExecuteException(facade) == null;
        }

        private static Exception InnerCanExecuteException(IFacade facade)
        {
            // A null facade or building yields a generic failure instead of a null reference.
            if (!(facade?.Building is { } building))
                return new CommandFailureException(CommandStrings.Command_Failure);

            var unmeasured = building.DataNode.
                             GetDescendentToysOfType<GeometryConstruction>().
                             Where(geometryConstruction => geometryConstruction.GetActualPhysicalToy()?.Valid != true).ToList();

            // Lock status is tested on the unmeasured constructions themselves, not on the holders
            // that Do deletes.
            if (unmeasured.Any(t => t.Locked))
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);

            return null;
        }

        #region Overrides of CommandBase

        public override Exception CanExecuteException => InnerCanExecuteException(Facade);

        public override string Description { get; set; } = Strings.Remove_All_Unmeasured_Features;

        #endregion




        private DeleteCommand delCmd;



        public RemoveUnMeasuredFeaturesCommand(IFacade facade) : base(facade)
        { }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            if (CanExecuteException is { } ex)
                throw ex;

            // Applies the same unmeasured filter as the check, but collects each construction's
            // first holder, which is what gets deleted.
            var toysToDelete = this.Facade.Building.DataNode.GetDescendentToysOfType<GeometryConstruction>().Where(
                                      t => t.GetActualPhysicalToy()?.Valid != true).ToList().Select(
                                      unmeas => unmeas.GetFirstHolderOfMe())
                                  .ToList();

            // With nothing to delete, delCmd stays null, so the command is not undoable and no
            // sweep is requested.
            if (!toysToDelete.Any())
                return;


            delCmd = new DeleteCommand(Facade, toysToDelete, DeletionMode.Default);
            DoNestedCommand(delCmd, cancelToken);

            RequestDirtSweep();
        }

        /// <summary>
        /// Undoable only once a nested delete has actually run.
        /// </summary>
        protected override bool Undoable => delCmd != null;

        public override void Undo()
        {
            delCmd?.Undo();
        }

        public override void Redo()
        {
            delCmd?.Redo();
        }
    }
}
