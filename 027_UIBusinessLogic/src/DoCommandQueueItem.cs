/*
 * Runs a new command for the first time and files it in the undo history. When logging is on,
 * OnProcess logs the command, or each leaf of its nested internal commands, and then calls Do.
 * PostProcess may swap in a command that groups newly created features and then counts the change.
 * When changes are tracked, it pushes the result onto the undo stack and clears the redo history.
 */
using System.Collections.Generic;
using System.Threading;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Settings.Base;


namespace UI.BusinessLogic
{
    internal class DoCommandQueueItem : CommandQueueItem
    {
        private readonly ICommandUndoer _undoer;
        private readonly ICommandRedoer _redoer;

        public DoCommandQueueItem(ICommandUndoer undoer, ICommandBase cmd, ICommandRedoer redoer, IManipulateCommandsToProvideUserExperience m) : base(cmd)
        {
            _redoer = redoer;
            _undoer = undoer;
            ManipulateCommandsToProvideUserExperience = m;
        }

        private IManipulateCommandsToProvideUserExperience ManipulateCommandsToProvideUserExperience { get; }

        protected override void PostProcess()
        {
            var toAdd = Command;
            if (ManipulateCommandsToProvideUserExperience?.AutomaticFeatureGroupingEnabled ?? false)
            {
                if (Command.CreatedFeaturesThatCanBeGrouped(out var groupNewlyCreatedFeaturesCommand))
                {
                    toAdd = groupNewlyCreatedFeaturesCommand;
                    // The grouping command is run here with a fresh token that is never cancelled,
                    // after OnProcess has already finished.
                    toAdd.Do(new CancellationToken());
                }
            }

            if (toAdd.CanUndo)
            {
                // The change is counted on the original command's Facade, even when toAdd is the
                // grouping command.
                if (_undoer.AffectsDocumentCount)
                    Command.Facade.DocumentChangeCount++;

                if (OverwriteSettingsProfile<Settings.ApplicationSettings>.Instance.TrackChanges)
                {
                    _undoer.AddUndo(toAdd);
                    // Any new undoable entry empties the redo history.
                    _redoer.Clear();
                }
            }
        }

        protected override void OnProcess(CancellationToken cancelToken)
        {
            var logger = Command.Facade?.CommandLogger;
            if (LogCommands && logger != null)
            {
                // An ILogInternalCommand is logged as its leaf commands linked to the outer one;
                // if it has no leaves, nothing is logged.
                if (HasInternalCommands(Command, out var commands))
                {
                    foreach (var command in commands)
                    {
                        logger.LogLinkedCommandRan(Command, command);
                    }
                }
                else
                    logger.LogCommandRan(Command);
            }

            Command.Do(cancelToken);
        }

        private bool HasInternalCommands(ICommandBase cmd, out List<ICommandBase> commands)
        {
            if (cmd is ILogInternalCommand logInternal)
            {
                commands = GetInternalCommands(logInternal);
                return true;
            }

            commands = new List<ICommandBase>();
            return false;
        }

        /// <summary>
        /// Flattens nested internal commands depth first: for [A, inner[B, C], D] the result is [A,
        /// B, C, D].
        /// </summary>
        private static List<ICommandBase> GetInternalCommands(ILogInternalCommand logInternal)
        {
            var retValue = new List<ICommandBase>();
            foreach (var c in logInternal.CommandsToScriptRecord)
            {
                if (c is ILogInternalCommand innerLogInternal)
                    retValue.AddRange(GetInternalCommands(innerLogInternal));
                else
                    retValue.Add(c);
            }

            return retValue;
        }
    }
}
