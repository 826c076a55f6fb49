/*
 * Locks or unlocks the pad-radius link on a set of caliper features as one undoable step. Do drops
 * calipers already in the requested state and throws if any remaining one is locked. It then flips
 * the flag, and when locking a caliper whose radii differ it copies the first pad radius onto the
 * second, storing the old second radius in the lookup. Swap serves both Undo and Redo: it toggles
 * the flag again and exchanges the stored and current second radii, so the lookup always holds the
 * radius of the opposite state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using System;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands.Thing
{
    public class LockOrUnlockCaliperPadRadiusCommand : CommandBase
    {
        /// <summary>
        /// Holds the previous second pad radius for each caliper. NaN means the radius was not
        /// changed, so undo and redo only toggle the flag and send a notification.
        /// </summary>
        public Dictionary<CaliperFeatureToy, double> CaliperToSecondPadRadiusLookup { get; }
        public bool DesiredLockState { get; }

        public LockOrUnlockCaliperPadRadiusCommand(IFacade facade, List<CaliperFeatureToy> caliperFeatureToys, bool newDesiredLockState) : base(facade)
        {
            // ToDictionary throws if the same caliper is listed twice.
            CaliperToSecondPadRadiusLookup = caliperFeatureToys.ToDictionary(caliper => caliper, _ => double.NaN);
            DesiredLockState = newDesiredLockState;
        }

        public override Exception CanExecuteException
        {
            get
            {
                // Any caliper with Locked set blocks the whole command; this flag is separate from
                // LockPadRadii.
                if (CaliperToSecondPadRadiusLookup.Any(entry => entry.Key.Locked))
                {
                    return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
                }

                return null;
            }
        }

        /// <summary>
        /// This command allows you to lock the two pad radii on a CaliperFeatureToy to be the same, and set that shared radius to be the current FirstPadRadius
        /// It also allows you to unlock two pad radii that were locked.
        /// </summary>
        public override void Do(CancellationToken cancelToken = default)
        {
            // Iterates a copy of the keys because entries are removed inside the loop. Calipers
            // already in the desired state are left out of Do, Undo and Redo.
            foreach (var caliper in CaliperToSecondPadRadiusLookup.Keys.ToList())
            {
                if (caliper.LockPadRadii == DesiredLockState)
                {
                    CaliperToSecondPadRadiusLookup.Remove(caliper);
                }
            }

            if (!CaliperToSecondPadRadiusLookup.Any())
            {
                CanUndo = false;
                return;
            }

            // The lock check runs after filtering, so a locked caliper that needed no change does
            // not block the others.
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            var objectsToMarkDirty = new List<Toy>();
            var objectsToNotify = new HashSet<Toy>();

            foreach (var caliper in CaliperToSecondPadRadiusLookup.Keys.ToList())
            {
                caliper.LockPadRadii = DesiredLockState;

                if (DesiredLockState)
                {
                    // Example: locking with first 2 and second 5 stores 5 and sets second to 2.
                    // Equal radii keep NaN and only notify.
                    if (caliper.FirstPadRadius != caliper.SecondPadRadius)
                    {
                        CaliperToSecondPadRadiusLookup[caliper] = caliper.SecondPadRadius;
                        caliper.SecondPadRadius = caliper.FirstPadRadius;
                        objectsToMarkDirty.Add(caliper);
                    }
                    else
                    {
                        objectsToNotify.Add(caliper);
                    }
                }
                else
                {
                    objectsToNotify.Add(caliper);
                }
            }

            if (objectsToMarkDirty.Any())
            {
                // Changed radii go through the compute engine, while flag-only changes are
                // announced in one ToysUpdated notification.
                Building.ComputeEngine.MarkDirty(objectsToMarkDirty, false);
            }

            if (objectsToNotify.Any())
            {
                Building.AddNotificationToQueue(new ToysUpdated(objectsToNotify));
            }
        }

        public override void Undo()
        {
            Swap();
        }

        public override void Redo()
        {
            Swap();
        }

        private void Swap()
        {
            var objectsToMarkDirty = new List<Toy>();
            var objectsToNotify = new HashSet<Toy>();

            foreach (var caliper in CaliperToSecondPadRadiusLookup.Keys.ToList())
            {
                var prevSecondPadRadius = CaliperToSecondPadRadiusLookup[caliper];
                // Every caliper still in the lookup was flipped in Do, so toggling always moves it
                // between the two states. Continuing the example, Undo finds 5 stored and 2
                // current, restores 5 and stores 2, and Redo swaps them back.
                caliper.LockPadRadii = !caliper.LockPadRadii;

                if (double.IsNaN(prevSecondPadRadius))
                {
                    objectsToNotify.Add(caliper);
                }
                else
                {
                    var secondPadRadius = caliper.SecondPadRadius;
                    caliper.SecondPadRadius = prevSecondPadRadius;
                    CaliperToSecondPadRadiusLookup[caliper] = secondPadRadius;
                    objectsToMarkDirty.Add(caliper);
                }
            }

            if (objectsToMarkDirty.Any())
            {
                Building.ComputeEngine.MarkDirty(objectsToMarkDirty, false);
            }

            if (objectsToNotify.Any())
            {
                Building.AddNotificationToQueue(new ToysUpdated(objectsToNotify));
            }
        }

        public override string Description
        {
            get
            {
                if (!DesiredLockState)
                {
                    return Strings.UnlockCaliperPadRadii;
                }

                return Strings.LockCaliperPadRadii;
            }
            set { }
        }
    }
}
