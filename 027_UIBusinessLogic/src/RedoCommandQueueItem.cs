/*
 * Re-applies an undone command by calling Redo, ignoring the cancellation token. On success it
 * logs the redo and counts a document change when the undoer counts them. If changes are tracked,
 * it puts the command back on the undo stack; unlike a new command, it leaves the redo history as
 * it is.
 */
using System.Threading;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;


namespace UI.BusinessLogic
{
    internal class RedoCommandQueueItem : CommandQueueItem
    {
        private readonly ICommandUndoer _undoer;

        public RedoCommandQueueItem(ICommandUndoer undoer, ICommandBase cmd) : base(cmd)
        {
            _undoer = undoer;

        }

        protected override void OnProcess(CancellationToken cancelToken)
        {
            Command.Redo();
        }

        protected override void PostProcess()
        {
            if(LogCommands)
                Command.Facade.CommandLogger?.LogCommandRedone(Command);

            if (Command.CanUndo)
            {
                if (_undoer.AffectsDocumentCount)
                   Command.Facade.DocumentChangeCount++;

                if (Settings.Base.OverwriteSettingsProfile<Settings.ApplicationSettings>.Instance.TrackChanges)
                   _undoer.AddUndo(Command);
            }
        }
    }
}
