using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using GARSALIA.Logging;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// This Command is used to execute groups of <see cref="ICommandBase"/>s as a single Command.
    /// Will allow subclasses to provide additional processing additional processing before/after executing commands,
    /// and when dealing with Undo/Redo.
    /// </summary>
    public class MultiCommand : NestedCommandBase, ILogInternalCommand
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MultiCommand");

        /// <summary>
        /// Any derived classes should override this in order to say why a particular combination of Commands cannot be executed.
        /// If exception is thrown, the Command is deemed not executable.
        /// </summary>
        public override Exception CanExecuteException => null;

        protected string _description;
        protected MultiCommand(IFacade facade, List<ICommandBase> cmds, List<ICommandBase> cmdsToScriptRecord, string description = null)
            : base(facade)
        {
            if (cmds == null) throw new ArgumentNullException(nameof(cmds));
            // An empty list is rejected with ArgumentNullException as well as a null one, so
            // Commands always holds at least one entry.
            if (cmds.Any() == false) throw new ArgumentNullException(nameof(cmds));
            _description = description;

            Commands = cmds;
            CommandsToScriptRecord = cmdsToScriptRecord;
        }

        /// <summary>
        /// Creates MultiCommand for usage when Commands yet to be executed
        /// </summary>
        public static MultiCommand CreateForUnexecutedCommands(List<ICommandBase> unexecutedCommands, string description = null)
        {
            // Index 0 throws before the constructor's checks if the list is empty. Facade and the
            // default description come from the first command.
            var one = unexecutedCommands[0];
            return new MultiCommand(one.Facade, unexecutedCommands, unexecutedCommands, description ?? one.Description);
        }

        /// <summary>
        /// Creates MultiCommand when Commands have already been executed - executions and undo will have no affect
        /// </summary>
        public static MultiCommand CreateForAlreadyExecutedCommands(List<ICommandBase> executedCommands, List<ICommandBase> cmdsToScriptRecord, string description = null)
        {
            // The first executed command supplies the Facade and the default description.
            var one = executedCommands[0];
            return new MultiCommand(one.Facade, executedCommands, cmdsToScriptRecord, description ?? one.Description)
            {
                CommandsAlreadyExecuted = true
            };
        }

        private bool CommandsAlreadyExecuted { get; set; }

        /// <summary>
        /// Undoable if any nested Command is Undoable
        /// </summary>
        protected override bool Undoable
        {
            // Redo is still called on every nested command, even ones that report CanUndo false.
            get { return Commands.Any(cmd => cmd.CanUndo); }
        }

        protected internal List<ICommandBase> Commands { get; }

        public override string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // When the commands ran before this group was built, Do does not run them again. It
            // only sets BlockSweeps on each one.
            if (CommandsAlreadyExecuted == false)
            {
                foreach (var cmd in Commands)
                {
                    // Null entries are logged and skipped rather than failing the whole group.
                    if (cmd == null)
                    {
                        logger.Error("null Command!");
                        continue;
                    }
                    DoNestedCommand(cmd, cancelToken);
                }
                // One sweep is requested after all nested commands have run, not one per command.
                RequestDirtSweep();
            }
            else
            {
                foreach (var cmd in Commands)
                {
                    cmd.BlockSweeps = true;
                }
            }
        }

        /// <summary>
        /// Nested commands that report CanUndo false are skipped, so a group can be undone partly.
        /// </summary>
        public override void Undo()
        {
            // The list is reversed in place, so each Undo walks the commands last-to-first, and
            // the following Redo reverses it back to first-to-last.
            Commands.Reverse();
            foreach (var cmd in Commands)
            {
                if (cmd.CanUndo) cmd.Undo();
            }
        }

        public override void Redo()
        {
            // This reverses the list flipped by Undo, so Redo replays the commands in their
            // original order. Undo and Redo must keep alternating for the order to stay right.
            Commands.Reverse();
            foreach (var cmd in Commands)
            {
                cmd.Redo();
            }
        }

        /// <summary>
        /// This reads _nestedCommands, filled by DoNestedCommand, not Commands. For an
        /// already-executed group it may be empty, and the properties below then fall back to the
        /// base values.
        /// </summary>
        private ICommandBase GetFirst()
        {
            return _nestedCommands.FirstOrDefault();
        }

        /// <summary>
        /// Get the ProgressDialogBehavior for the first root Command. 
        /// </summary>
        public override IProgressDialogBehavior ProgressDialogBehavior
        {
            get { return GetFirst()?.ProgressDialogBehavior ?? base.ProgressDialogBehavior; }
        }

        /// <summary>
        /// Gets the ProgressDialog from the first root command. 
        /// </summary>
        public override IUpdateProgressViewModel ProgressUpdater
        {
            get { return GetFirst()?.ProgressUpdater ?? base.ProgressUpdater; }
        }

        /// <summary>
        /// Gets the Icon from the first root command. 
        /// </summary>
        public override string IconResource
        {
            get { return GetFirst()?.IconResource ?? base.IconResource; }
        }
    }
}
