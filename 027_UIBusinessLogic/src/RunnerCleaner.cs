using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;


namespace UI.BusinessLogic
{
    
    /// <summary>
    /// Manages the command runner used by a facade.  Undoes all of the commands executed on the runner,
    /// then creates a multicommand which contains all of them to be run on the facade's command runner,
    /// and removes the commands used to do this from the undo stack.  
    /// </summary>
    public class RunnerCleaner : GarsaliaLightVmBase, IRunnerCleaner
    {
        #region Constructor
        private readonly IUndoRedoCommandRunner _runner;
        private readonly IUndoRedoCommandRunner _facadeRunner;        
        private readonly IFacade _facade;

        public RunnerCleaner(IUndoRedoCommandRunner runner, IUndoRedoCommandRunner facadeRunner, IFacade facade)
        {
            _facade = facade;
            _facadeRunner = facadeRunner ?? throw new ArgumentNullException(nameof(facadeRunner));
            _runner = runner ?? throw new ArgumentNullException(nameof(runner));
        }
        #endregion

        #region Interface methods 
        /// <summary>
        /// Will wrap the toy vm's undo stack onto the desired undo stack, something which cannot be cancelled.  This is especially
        /// useful in cases where file loading needs to update the undo stack with one command that can't be undone, such as NewFile
        /// or LoadFile
        /// </summary>
        /// <param name="name"></param>
        public async Task WrapExecutedCommandsOntoDesiredRunner(Func<String> name, Type logSingleCommandToScriptRecorder = null)
        {
            // Null means the cleaner has been disposed or nothing was executed, so no command is
            // pushed.
            var cmds = await GetCommandsExecutedOnRunner();
            if (cmds == null)
                return;            
            // The undo stack lists the newest command first, so it is reversed to get the order
            // they ran in.
            cmds.Reverse();

            List<ICommandBase> cmdsToLog = cmds;
            if (logSingleCommandToScriptRecorder != null)
            {
                //See if the command is directly in the cmds we passed in, otherwise look for it inside the log
                var commandToLog = cmds.FirstOrDefault(c => c.GetType() == logSingleCommandToScriptRecorder) ??
                                   FindInternalCommandToLog(logSingleCommandToScriptRecorder, cmds);
                if (commandToLog != null)
                {
                    cmdsToLog = new List<ICommandBase> { commandToLog };
                    DebugCheckCommandTypeExists(commandToLog, logSingleCommandToScriptRecorder);
                }
            }

            // The commands have already run, so the MultiCommand only records them as one undo
            // step on the facade runner.
            var cmd = MultiCommand.CreateForAlreadyExecutedCommands(cmds, cmdsToLog, name());
            await _facadeRunner.Run(cmd);

            //Clear out the running commands from the queue directly
            ((IQueuedCommandRunner)_runner).Undoer.Undos.Clear();
        }

        private static ICommandBase FindInternalCommandToLog(Type logSingleCommandToScriptRecorder, List<ICommandBase> completedCmds)
        {
            ICommandBase cmdToLog = null;
            // When several inner logs hold a match, the last one found wins.
            foreach (var multiCmd in completedCmds.OfType<ILogInternalCommand>())
            {
                var cmdInsideLog = multiCmd.CommandsToScriptRecord.FirstOrDefault(cmd => cmd.GetType() == logSingleCommandToScriptRecorder);
                if (cmdInsideLog != null)
                    cmdToLog = cmdInsideLog;
            }
            return cmdToLog;
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugCheckCommandTypeExists(ICommandBase commandToRecord, Type logSingleCommandToScriptRecorder)
        {
            if (commandToRecord == null)
                throw new InvalidOperationException($"Command of type {logSingleCommandToScriptRecorder} not found.");
        }

        public void UndoExecutedCommands()
        {
            // This blocks on the task; it finishes at once because the method awaits nothing after
            // the queue wait.
            var cmds = GetCommandsExecutedOnRunner().Result;
            if (cmds == null)
                return;
            // Update responses are paused so that undoing many commands doesn't refresh the view
            // after each one.
            _facade.PauseUpdateResponse();
            _runner.Undoer.UndoCommands(cmds);            
            _facade.ResumeUpdateResponse();
        }
        #endregion

        private async Task<List<ICommandBase>> GetCommandsExecutedOnRunner()
        {
            if (_disposed)
                return null;
            // Waits for queued commands to finish, so that the undo stack is complete before it is
            // read.
            _runner.WaitForQueueToEmpty();
            var cmdBases = ((IQueuedCommandRunner)_runner).Undoer.Undos.Select(u => u.Command).ToList();
            if (!cmdBases.Any())
                return null;
            return cmdBases.ToList();
        }
    }
}
