/*
 * Jumps a drift check's instrument to a new instrument and adds a best-fit alignment on that new
 * instrument. It then fills the alignment's current-coordinate-system inputs with copies of the
 * last XYZ observation of each target measured in the cycle, and exposes the alignment as
 * NewAlignment. Both steps run as nested commands. Undo reverses them in the opposite order and
 * Redo replays them in the original order.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class DriftCheckJumpAndAlignCommand : CommandBase
    {
       public DriftCheckJumpAndAlignCommand
         (IFacade facade,
         PointGroupMeasurementCycle cycle,
         DriftCheck driftCheck,
         bool scaleFree)
          : base(facade)
       {
          Cycle = cycle;
          Drift = driftCheck;
          ScaleFree = scaleFree;
       }
      private bool ScaleFree { get; set; }
      private DriftCheck Drift { get; set; }

        private PointGroupMeasurementCycle Cycle { get; set; }

        private Instrument NewInstrument { get; set; }

        private JumpInstrumentCommand _jumpInstCmd;
        private AddAlignmentCommand _addAlignmentCmd;

        public Alignment NewAlignment { get; private set; }

        public override Exception CanExecuteException => null;

        public override string Description { get; set; } = CommandStrings.Jump_Instrument_and_BestFit_Align;

        public override void Do(CancellationToken cancelToken = default)
        {
            // Without a drift check nothing runs, and NewAlignment stays null.
            if (Drift == null)
                return;

            var inst = Drift.GetInstrument();

            // Leaves InstrumentTo null because no destination instrument is given.
            JumpInstrumentInstruction inst1 = new JumpInstrumentInstruction(inst);
            _jumpInstCmd = new JumpInstrumentCommand(Facade, new []{inst1}.ToList());
            DoNestedCommand(_jumpInstCmd, cancelToken);

            // Index 0 is used because exactly one jump instruction was passed.
            NewInstrument = _jumpInstCmd.DestinationResults[0];

            _addAlignmentCmd = new AddAlignmentCommand(Facade, NewInstrument, new AlignmentBestFit());
            DoNestedCommand(_addAlignmentCmd, cancelToken);

            // ConfigureAlignment returns early if this is null.
            var newAlignment = _addAlignmentCmd.AlignmentToy;

            ConfigureAlignment(newAlignment, NewInstrument);


            NewAlignment = newAlignment;

            RequestDirtSweep();
        }




        public override void Undo()
        {
            // The alignment on the new instrument is undone before the jump that created that
            // instrument.
            _addAlignmentCmd?.Undo();
            _jumpInstCmd?.Undo();
        }

        public override void Redo()
        {
            _jumpInstCmd?.Redo();
            _addAlignmentCmd?.Redo();
            RequestDirtSweep();
        }
        private void ConfigureAlignment(Alignment alignment, Instrument newInstrument)
        {
            if (alignment == null)
                return;

            // VaryScale is set to ScaleFree only when the behavior really is AlignmentBestFit.
            var settings = alignment.Behavior as AlignmentBestFit;

            if (settings != null)
                settings.TypedSettings.VaryScale = ScaleFree;

            var inputBucket  = alignment.GetPrescribedChildsToyOrAdd(
               PrescribedChild.AssociationToInstrumentsCurrentCoordinateSystem);

            var toysToConsider = Cycle.GetMeasuredToys();

            foreach (var toy in toysToConsider)
            {
               if (!(toy.GetToy() is TargetToy targetToy))
                  continue;

               // Only each target's most recent observation is used, and only when it is an XYZ
               // observation. Non-target toys and other observation kinds are skipped.
               var obs = targetToy.GetObservations()?.Last();
               if (!(obs is ObservationXyz oXyz))
                  continue;

               // A new observation is built from the last one and added under the target's name,
               // tied to the new instrument.
               var newObs = new ObservationXyz(oXyz);
               Building.AddMeasurement(inputBucket, targetToy.Name, newObs, newInstrument);
            }
        }
    }
}
