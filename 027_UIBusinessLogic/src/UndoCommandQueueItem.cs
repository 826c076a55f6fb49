/*
 * Reverses a command by calling Undo, ignoring the cancellation token. On success it logs the undo
 * and decrements the document change count when the redoer counts changes. It always pushes the
 * command onto the redo history, whatever the TrackChanges setting.
 */
using System.Threading;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;


namespace UI.BusinessLogic
{
    internal class UndoCommandQueueItem : CommandQueueItem
    {
        private readonly ICommandRedoer _redoer;

        public UndoCommandQueueItem(ICommandRedoer redoer, ICommandBase cmd) : base(cmd)
        {
            _redoer = redoer;

        }

        protected override void PostProcess()
        {
            if(LogCommands)
                Command.Facade.CommandLogger?.LogCommandUndone(Command);

            if (_redoer.AffectsDocumentCount)
                Command.Facade.DocumentChangeCount--;

            _redoer.AddRedo(Command);
        }

        protected override void OnProcess(CancellationToken cancelToken)
        {
            Command.Undo();
        }
    }
}
