/*
 * Runs several operations drivers at once, each on its own task, while capturing commands issued
 * from outside during the run and adding them to this command's nested commands. After the drivers
 * finish, capture is stopped and the driver results are inspected. Total failure or any
 * cancellation undoes the work and throws, and a run that did nothing throws without undoing. The
 * facade's flag that allows new play toys holds the caller's choice only while the drivers run. A
 * cancellation exits through undo and a rethrow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
   public class DriveInstrumentOperationsCommand : CommandWithCubbyResultsBase
   {
      private readonly List<IOperationsDriver> _drivers;
      private readonly ILogIt _logger;
      private readonly bool _allowCreationOfNewPlayToys;

      public DriveInstrumentOperationsCommand(IFacade facade, List<IOperationsDriver> drivers, ILogIt logger,
         bool allowCreationOfNewPlayToys = false) : base(facade)
      {
         _logger = logger;
         _allowCreationOfNewPlayToys = allowCreationOfNewPlayToys;
         _drivers = drivers;
      }

      /// <summary>
      /// The property is never assigned, so it stays null.
      /// </summary>
      public override Exception CanExecuteException { get; }

      public override bool IsCancelable => true;

      public override string Description { get; set; }

      public override void Do(CancellationToken cancelToken = default)
      {
         // Capture begins when this object is created, so commands issued while the drivers run
         // are collected.
         var captureExternalCommands = new CaptureExternalCommands(Facade);

         try
         {
            using (new TimeObserver("RunInstructionsDriver", _logger))
            {
               RunDrivers(cancelToken);

               // Capture is stopped before inspection so the captured commands are already nested
               // when a failed inspection calls Undo.
               CaptureExternalCommands_Off(captureExternalCommands);

               InspectInstructionResults(cancelToken);
            }
         }
         catch (OperationCanceledException)
         {
            // On cancellation, capture is stopped and the command is undone before the exception
            // is rethrown.
            CaptureExternalCommands_Off(captureExternalCommands);
            Undo();
            throw;
         }
         finally
         {
            CaptureExternalCommands_Off(captureExternalCommands);
         }
      }

      private void CaptureExternalCommands_Off(CaptureExternalCommands capture)
      {
         var captured = capture.Off();
         _nestedCommands.AddRange(captured);
      }

      private void RunDrivers(CancellationToken cancelToken)
      {
         // The flag is set only for the run. The finally block resets it to true whatever it was
         // before.
         Facade.State.AllowCreationOfNewPlayToys = _allowCreationOfNewPlayToys;
         try
         {
            try
            {
               // Each runnable driver runs on a pool task with the token. Wait blocks until all
               // finish and wraps their exceptions in an AggregateException.
               Task.WhenAll(GetRunnableDrivers()
                  .Select(driver => Task.Run(() => driver.Drive(cancelToken), cancelToken))).Wait();
            }
            catch (AggregateException ex) when (ex.Flatten().InnerExceptions.Any(e => e is OperationCanceledException))
            {
               // A cancellation found anywhere in the flattened aggregate becomes one
               // OperationCanceledException, which the catch in Do handles. Other failures leave
               // as the AggregateException.
               throw new OperationCanceledException(ex.Message, ex, cancelToken);
            }
         }
         finally
         {
            Facade.State.AllowCreationOfNewPlayToys = true;
         }
      }

      private List<IOperationsDriver> GetRunnableDrivers()
      {
         // An empty driver list fails at once with the nothing-to-measure message.
         if (!_drivers.Any())
         {
            throw new CommandFailureException(CommandStrings.Nothing_to_Measure);
         }

         // find we have at least one doable driver, else fail with at least reasons
         var runnableDrivers = new List<IOperationsDriver>();
         foreach (var driver in _drivers)
         {
            if (driver.CanDrive(Facade))
               runnableDrivers.Add(driver);
         }

         // When no driver can run, each driver's failure messages are joined, one per line, into
         // the failure text.
         if (!runnableDrivers.Any())
         {
            var message = string.Join(System.Environment.NewLine,
               _drivers.Select(driver => driver.GetFailureMessages()));

            throw new CommandFailureException(message);
         }
         return runnableDrivers;
      }

      private void InspectInstructionResults(CancellationToken cancelToken)
      {
         // A cancellation requested after the drivers finished is reported before results are
         // examined.
         cancelToken.ThrowIfCancellationRequested();

         var resultsInspector = new ResultsInspector(_drivers);
         // The checks run in a fixed order: all failed, then any canceled, then nothing done. The
         // first two undo the work before throwing, and the last only throws.
         if (resultsInspector.AllFailed)
         {
            Undo();
            throw new CommandFailureException(CommandStrings.Command_Failure);
         }

         if (resultsInspector.AnyCanceled)
         {
            Undo();
            throw new CommandFailureException(Strings.CancellingOperation);
         }

         if (resultsInspector.NothingDone)
         {
            throw new CommandFailureException(CommandStrings.Command_Failure);
         }
      }
   }
}
