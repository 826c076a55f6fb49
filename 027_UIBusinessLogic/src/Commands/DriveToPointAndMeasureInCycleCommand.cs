/*
 * Measures a set of locations into a cycle with one instrument. It wraps a
 * MeasurePointsInCycleOperation in an OperationsDriver and runs that driver through a nested
 * DriveInstrumentOperationsCommand, which does not allow new play toys. A locked cycle stops the
 * command before anything runs. The command can be canceled, shows its progress dialog
 * immediately, and cannot be undone.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
   public class DriveToPointAndMeasureInCycleCommand : CommandBase
   {
      private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("DriveToPointAndMeasureInCycleCommand");

      public DriveToPointAndMeasureInCycleCommand(IFacade facade,
            Instrument instrument,
            IEnumerable<NVector3> locations,
            PointGroupMeasurementCycle cycle) : base(facade)
      {
         _locations = locations;
         Instrument = instrument;
         Cycle = cycle;
      }

      public override Exception CanExecuteException
      {
         get
         {
            // A locked cycle yields a failure exception, which Do throws before building any
            // operation.
            if (Cycle.Locked)
               return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);

            return null;
         }
      }

      public override void Do(CancellationToken cancelToken = default)
      {
         if (CanExecuteException != null)
            throw CanExecuteException;

         // The linked source is canceled when the command's token is canceled. Canceling the
         // linked source itself does not cancel the caller's token.
         var operation = new MeasurePointsInCycleOperation(Cycle, _locations)
         {
            CancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancelToken)
         };

         var driver = new OperationsDriver(Instrument, operation);
         // A single driver is passed, so if it cannot drive, the nested command fails with that
         // driver's own failure messages.
         _driveInstrumentOperationsCmd = new DriveInstrumentOperationsCommand(
            Facade,
            new List<IOperationsDriver> {driver},
            logger);

         DoNestedCommand(_driveInstrumentOperationsCmd, cancelToken);
      }


      protected override bool Undoable => false;

      public sealed override string Description
      {
         get => CommandStrings.DriveToPointAndMeasureInCycleCommand_Description_Drive_to_point_and_measure;
         set { }
      }

      public sealed override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();
      public override bool IsCancelable => true;

      public Instrument Instrument { get; }
      public PointGroupMeasurementCycle Cycle { get; }

      private readonly IEnumerable<NVector3> _locations;
      private DriveInstrumentOperationsCommand _driveInstrumentOperationsCmd;
   }
}
