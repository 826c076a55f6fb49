/*
 * Deletes the newest measurement in an instrument's history that is still connected. It pops
 * entries until it finds such a measurement, deletes that measurement's holder through a nested
 * DeleteCommand, notifies the instrument manager and the optional sound manager, and requests a
 * dirt sweep. Undo pushes the measurement back onto the history and undoes the nested delete.
 */
using System;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
   public class DeleteLastMeasurementCommand : CommandBase
   {
      public DeleteLastMeasurementCommand(IFacade facade, IInstrumentToyViewModel instrument) : base(facade)
      {
         _instrument = instrument;
      }

      public override Exception CanExecuteException => null;

      public override void Do(CancellationToken cancelToken = default)
      {
         var history = _instrument.MeasurementController.MeasurementHistory;
         // Disconnected entries are popped and dropped, and Undo does not restore them. For
         // example, with history top A (disconnected) and then B, A is discarded and B is chosen.
         while (history.Count > 0)
         {
            var measurement = history.Pop();
            if (measurement.IsDisconnected())
               continue;

            _measurementToDelete = measurement;
            break;
         }

         if (_measurementToDelete == null)
         {
            // An empty history, or one with only disconnected entries, gives a false result and
            // deletes nothing.
            LastResult = false;
            return;
         }

         // The measurement's holder (`WhoHoldsMe`) is deleted, not the measurement toy on its own.
         _deleteCmd = new DeleteCommand(Facade, _measurementToDelete.WhoHoldsMe);
         DoNestedCommand(_deleteCmd, cancelToken);

         Facade.InstManager.OnContainerContentsChanged();
         Facade.InstManager.SoundManager?.OnLastMeasurementDeleted();

         RequestDirtSweep();
      }

      public override void Undo()
      {
         // The measurement goes back onto the history first, then the delete is undone. Both steps
         // are skipped safely when Do found nothing.
         if (_measurementToDelete != null)
            _instrument.MeasurementController.MeasurementHistory.Push(_measurementToDelete);

         _deleteCmd?.Undo();
      }

      private readonly IInstrumentToyViewModel _instrument;
      private DeleteCommand _deleteCmd;
      private Toy _measurementToDelete;
      public override string Description { get; set; } = CommandStrings.DeleteLastMeasurementDescription;
   }
}
