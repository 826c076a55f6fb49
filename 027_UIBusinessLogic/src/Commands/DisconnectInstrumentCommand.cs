/*
 * Disconnects each connected instrument in the list. For each one it ends the probe scan, clears
 * its measurement target through a nested SetMeasurementTargetCommand, and disconnects its view
 * model. When the last connected instrument goes, the measurement manager takes that instrument's
 * projection settings, and the previous settings are kept for Undo. Undo restores those settings,
 * reconnects the whole list through ConnectInstrumentCommand, and undoes the recorded target
 * commands. The command is undoable only if at least one instrument was disconnected and the
 * connection did not end unexpectedly.
 */
using System;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class DisconnectInstrumentCommand : CommandBase
    {
       public DisconnectInstrumentCommand(IFacade facade, List<Instrument> instruments,
          bool connectionUnexpectedlyTerminated = false, bool syncWithPlayToy = true)
          : base(facade)
        {
            Instruments = instruments;
             _connectionUnexpectedlyTerminated = connectionUnexpectedlyTerminated;
             SyncWithPlayToy = syncWithPlayToy;
        }

         public override Exception CanExecuteException => null;

        public override void Do(CancellationToken cancelToken = default)
        {
           foreach (var inst in Instruments)
           {
             // Instruments without an instrument view model are logged and skipped. Instruments
             // that are already disconnected are skipped without a log entry.
             if (!(Facade.ViewModelManager.ViewModelForToy(inst) is IInstrumentToyViewModel instVm))
             {
                logger.Error("Viewmodel for instrument in ConnectInstrumentCommand was null!");
                continue;
             }
             if (!instVm.Connected)
                continue;

             // Undo is enabled as soon as one instrument is actually disconnected.
             _canUndo = true;
             instVm.MeasurementController.OnEndProbeScan();

             // A null target clears the instrument's measurement target. Each such command is kept
             // so Undo can reverse it.
             var targCmd = new SetMeasurementTargetCommand(Facade, inst, null,  SyncWithPlayToy,false);
             DoNestedCommand(targCmd, cancelToken);
             _setTgtCmds.Add(targCmd);

             instVm.Disconnect();

             // Checked after Disconnect, so the count already excludes this instrument and the
             // block runs only once none remain connected.
             if (Facade.InstManager.ConnectedInstruments.Count == 0)
             {
                _previousProjPlane = Facade.MeasurementManager.ProjectionSettings.ProjectionPlane;
                _previousMode = Facade.MeasurementManager.ProjectionSettings.SelectedProjectionMode;

                var curPlane = instVm.MeasurementController.ProjectionSettings.ProjectionPlane;
                var curMode  = instVm.MeasurementController.ProjectionSettings.SelectedProjectionMode;
                Facade.MeasurementManager.SetProjectionSettings(curMode, curPlane);
             }
          }

           // An unexpected termination makes the command non-undoable, even if instruments were
           // disconnected.
           if (_connectionUnexpectedlyTerminated)
           {
              _canUndo = false;
           }
      }

      public override void Undo()
      {
         // `_previousMode` stays null unless the last connection was closed, and in that case the
         // projection is left as it is.
         if (_previousMode != null)
            Facade.MeasurementManager.SetProjectionSettings((ProjectionMode) _previousMode,
               _previousProjPlane);

         // Reconnects every instrument in the list, including any that Do skipped.
         var cmd = new ConnectInstrumentCommand(Facade, Instruments);
         DoNestedCommand(cmd, CancellationToken.None);

         foreach (var tgtCmd in _setTgtCmds)
            tgtCmd.Undo();
      }

      public override void Redo()
      {
         // The old target commands are cleared so that Do records a fresh set and a later Undo
         // reverses only those.
         _setTgtCmds.Clear();
         Do();
      }


      private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("DisconnectInstrumentCommand");
      private readonly List<SetMeasurementTargetCommand> _setTgtCmds = new List<SetMeasurementTargetCommand>();
      private PlaneToy _previousProjPlane = null;
      private ProjectionMode? _previousMode = null;
      public override string Description { get; set; } = CommandStrings.Disconnect_From_Instrument;

      public List<Instrument> Instruments { get; set; }

      public bool SyncWithPlayToy { get; set; }
      private readonly bool _connectionUnexpectedlyTerminated;
      private bool _canUndo = false;

      protected sealed override bool Undoable => _canUndo;
   }
}
