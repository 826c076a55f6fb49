/*
 * Replays a finished command's undoable nested commands last-to-first on undo and first-to-last on
 * redo, then requests one dirt sweep each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.Base
{
    public class NestedCommandsUndoRedoHelper
    {
        private readonly List<ICommandBase> _nestedCommands;
        private readonly Action _requestDirtSweep;

        public NestedCommandsUndoRedoHelper(IEnumerable<ICommandBase> nestedCommandsAfterExecution, Action requestDirtSweep)
        {
            // this false check is pertinent, as not all commands are undoable for 100% or even any portion of the command
            _nestedCommands = nestedCommandsAfterExecution.Where(cmd => cmd.CanUndo).ToList();
            _requestDirtSweep = requestDirtSweep;
        }

        public void Undo()
        {
            // Reverse works in place, so after Undo the list stays reversed and the reversal in
            // Redo restores execution order. Calls must therefore alternate, Undo before Redo.
            _nestedCommands.Reverse();
            foreach (var cmd in _nestedCommands)
            {
                cmd.Undo();
            }

            _requestDirtSweep();
        }

        public void Redo()
        {
            _nestedCommands.Reverse();

            foreach (var cmd in _nestedCommands)
            {
                cmd.Redo();
            }
            _requestDirtSweep();
        }
    }
}
