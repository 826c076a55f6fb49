/*
 * Exposes a drift check to scripts: it adds measurement cycles, runs them by driving the
 * instrument to reference points and measuring, and reports fit results and completion for a named
 * cycle. A run targets the touchstone bucket's reduced points. It runs either one cycle picked by
 * name or every cycle on the toy, and creates one first when none exist. Cycle creation hands its
 * result to RunCheck through the _newCycle field, so AddMeasurementCycle must run just before that
 * field is read. Commands run synchronously, each followed by a wait for the building change
 * queue.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using static GARSALIA.Core.IEnumerableExtensions;

namespace BrasaVel.Data
{
    [ExposeToScripting("Drift Check object")]
    public class IN_DriftCheck : IN_PointGroupMeasurement<DriftCheck>
    {
        /// <summary>
        /// Holds the cycle returned by the most recent AddMeasurementCycle call; it is null when
        /// the add command produced no toy.
        /// </summary>
        PointGroupMeasurementCycle _newCycle;
        public IN_DriftCheck() : base()
        {
        }

        public IN_DriftCheck(DriftCheckViewModel item)
            : base(item)
        {
        }
        public IN_DriftCheck(String driftCheck)
            : base(driftCheck)
        { 
        }
        public IN_DriftCheck(IFacade facade, String driftCheck)
            : base(facade, driftCheck)
        {
        }

        [ScriptableMethod("Add measurement cycle to drift check.")]
        public void AddMeasurementCycle()
        {
            _newCycle = AddCycle();
        }

        [ScriptableMethod("Create and run a new Drift Check cycle or cycles.")]
        public void RunDriftCheck(string checkName = "")
        {
            // Only instances whose view model is a drift-check view model pass this check.
            if (!IsValidPointGroupMeasurement || !_isValidDriftCheck)
                throw new ScriptCommandException("Cannot run drift check cycle for invalid object.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            RunCheck(checkName);
        }

        [ScriptableMethod("Returns fit results for drift check cycle.")]
        public IN_FitResults GetFitResultsForMeasurementCycle(string cycleName)
        {
            if (!IsValidPointGroupMeasurement || !_isValidDriftCheck)
                throw new ScriptCommandException("No fit results for invalid object.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            // With no cycle list, the warning is recorded and the null-conditional lookup below
            // yields null, so the not-found exception follows.
            if (ViewModel.Toy.GetMeasurementCycles() == null)
                AddWarning("No measurement cycles found!");

            // Names match by exact string equality, and the first match wins.
            PointGroupMeasurementCycle cycle = ViewModel.Toy.GetMeasurementCycles()?.FirstOrDefault(c => c.Name.Equals(cycleName));
            if (cycle == null)
                throw new ScriptCommandException("Measurement Cycle " + cycleName + " not found!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            return new IN_FitResults(cycle.CycleResults);
        }

        [ScriptableMethod("True if all measurements for cycle are complete.  False if still measuring cycle.")]
        public bool CycleResultsAvailable(string cycleName)
        {
            if (!IsValidPointGroupMeasurement || !_isValidDriftCheck)
                throw new ScriptCommandException("No cycle results for invalid object.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            if (ViewModel.Toy.GetMeasurementCycles() == null)
                return false;

            PointGroupMeasurementCycle cycle = ViewModel.Toy.GetMeasurementCycles().FirstOrDefault(c => c.Name.Equals(cycleName));
            if (cycle == null)
                return false;

            // A cycle counts as complete only when it has result items and the last one is
            // measured; earlier items are not inspected.
            if (!cycle.CycleResultItems.Any())
                return false;
            if (!cycle.CycleResultItems.Last().IsMeasured)
                return false;

            return true;
        }


        private void RunCheck(string checkName)
        {
            var instrument = ViewModel.InstrumentVm.GetToy() as Instrument;
            List<PointGroupMeasurementCycle> checks = new List<PointGroupMeasurementCycle>();
            // A non-blank name runs just that cycle; a blank or whitespace name runs all cycles on
            // the toy.
            if (!string.IsNullOrWhiteSpace(checkName))
            {
                PointGroupMeasurementCycle nextCheck = ViewModel.Toy.GetMeasurementCycles().FirstOrDefault(c => c.Name.Equals(checkName));
                if (nextCheck == null)
                    throw new ScriptCommandException("Cycle " + checkName + " does not exist!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                checks.Add(nextCheck);
            }
            else
            {
                List<PointGroupMeasurementCycle> cyclesList = ViewModel.Toy.GetMeasurementCycles();
                if (cyclesList == null || cyclesList.Any() == false)
                {
                    // Creates a cycle through the base class, then waits until the view model
                    // manager has wrapped it before the list is read again.
                    AddMeasurementCycle();
                    if (_newCycle == null)
                        throw new ScriptCommandException("Check could not be created.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                    ViewModel.Facade.ViewModelManager.WaitForToyToBeWrapped(_newCycle);
                }
                checks.AddRange(ViewModel.Toy.GetMeasurementCycles());
            }

            var bucket = ViewModel.GetToy() as PointGroupMeasurement;
            // Collects the reduced point of each point-reducible child in the touchstone bucket,
            // drilling into containers; the result is null when the toy or bucket is absent.
            List<NVector3> targetPoints = bucket?.GetTouchstoneBucket()?.GetChildToysOfTypeAndDrillContainers<IPointReducible>().Select(pr => pr.GetReduciblePoint()).ToList();

            // Cycles run one after another with the same instrument and targets, and the change
            // queue is drained between them.
            foreach (var check in checks)
            {
                DriveToPointAndMeasureInCycleCommand cmd = new DriveToPointAndMeasureInCycleCommand(ViewModel.Facade, instrument, targetPoints, check);
                RunSync(cmd);
                ViewModel.Facade.WaitForBuildingChangeQueueToCatchUp();
            }
        }
    }
}
