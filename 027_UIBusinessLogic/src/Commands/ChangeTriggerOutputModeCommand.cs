/*
 * Switches a list of measurement triggers to one output mode, with undo. The constructor fills
 * _previousModes with the requested mode for every trigger. Do drops the triggers already in that
 * mode, then SwapModes writes each stored mode into its trigger and keeps the trigger's old mode
 * in its place, so the dictionary then holds what Undo restores. When the requested mode is
 * AllTogether, nested MoveCommands move the child cubbies of each trigger's output cubbies under
 * its output node. Undo and Redo replay those moves around the swap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Instruments;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    public class ChangeTriggerOutputModeCommand : CommandBase
    {
        #region Overrides of CommandBase

        public override Exception CanExecuteException
        {
            get
            {
                // Only triggers still in the dictionary are checked; after Do has pruned it,
                // triggers already in the requested mode no longer block the command.
                if (!_previousModes.Keys.Any(t => t.Locked))
                    return null;

                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }

        #endregion

        private bool _undoable = true;
        /// <summary>
        /// Before Do, every value is the requested mode. After each swap, each value is the mode
        /// the trigger currently does not have.
        /// </summary>
        public readonly Dictionary<MeasurementTriggerToy, MeasurementTriggerOutputMode> _previousModes;
        private List<MoveCommand> _moveCmds;

        public ChangeTriggerOutputModeCommand(IFacade facade,
            List<MeasurementTriggerToy> triggerToys, MeasurementTriggerOutputMode newMode) : base(facade)
        {
            
            // ToDictionary throws if the same trigger appears twice in the list.
            _previousModes = triggerToys.ToDictionary(t => t, t => newMode);
        }

        /// <summary>
        /// Becomes false when Do found every trigger already in the requested mode.
        /// </summary>
        protected override bool Undoable => _undoable;

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // triggers that are already in the requested mode need no change
            foreach (var trigger in _previousModes.Keys.ToList())
            {
                if (trigger.OutputMode != _previousModes[trigger])
                    continue;

                _previousModes.Remove(trigger);
            }


            // Nothing to change: the command is marked not undoable and returns without requesting
            // a sweep.
            if (!_previousModes.Any())
            {
                _undoable = false;
                return;
            }


            // all the toys have the same mode
            var originalMode = _previousModes.First().Value;
            SwapModes();


            // originalMode was read before the swap, so it is the requested mode. Only a change to AllTogether
            // moves the child clouds of the per-trigger output cubbies to the shared output node.
            if (originalMode == MeasurementTriggerOutputMode.AllTogether)
            {
                _moveCmds = new List<MoveCommand>();
                foreach (var kvp in _previousModes)
                {
                    var trigger = kvp.Key;
                    // The output node is the destination of the move for this trigger.
                    var cld = trigger.GetOutputNode();
                    
                    var outputCubbies = trigger.GetOutputCubbies();
                    // Gathers the child cubbies of all of this trigger's output cubbies into one
                    // list, so one MoveCommand handles them.
                    var clouds = outputCubbies.SelectMany<Cubby, Cubby>(cub => cub.Data.GetChildCubbies()).ToList();

                    if (clouds.Any())
                    {
                        var moveCmd = new MoveCommand(Facade, clouds, cld, false);
                        DoNestedCommand(moveCmd, cancelToken);
                        _moveCmds.Add(moveCmd);
                    }
                }
            }

            RequestDirtSweep();
        }


        public override void Undo()
        {
            if (_moveCmds != null)
            {
                // Reverse works in place, so the list stays reversed and Redo reverses it again.
                // With moves [A,B], Undo undoes B then A and leaves [B,A]; Redo flips it back to
                // [A,B] and redoes A then B.
                _moveCmds.Reverse();
                foreach (var moveCmd in _moveCmds)
                    moveCmd.Undo();
            }

            SwapModes();
            RequestDirtSweep();
        }

        public override void Redo()
        {
            // Redo mirrors Do (modes first, then moves), while Undo reverses the moves before
            // restoring the modes.
            SwapModes();
            if (_moveCmds != null)
            {
                _moveCmds.Reverse();
                foreach (var moveCmd in _moveCmds)
                    moveCmd.Redo();
            }

            RequestDirtSweep();
        }

        private void SwapModes()
        {
            foreach (var trigger in _previousModes.Keys.ToList())
            {
                var currentMode = trigger.OutputMode;
                trigger.OutputMode = _previousModes[trigger];
                _previousModes[trigger] = currentMode;
                // Only marks the trigger dirty; callers request the sweep once after the loop.
                Facade.Building.ComputeEngine.MarkDirty(trigger);
            }
        }

        #region Overrides of CommandBase

        /// <summary>
        /// No default is set, so Description stays null unless a caller assigns it.
        /// </summary>
        public override string Description { get; set; }

        #endregion
    }
}
