/*
 * An exportable command that runs a script file to completion and keeps every command the script
 * issues as its own nested commands. `Do` checks that the file exists, sets the play-toy manager's
 * ignore flag, and starts capturing external commands. It then spawns a new engine for the file
 * through the injected `IScriptRunner`, waits for it, and appends the captured commands to
 * `_nestedCommands`. The ignore flag is reset in a `finally` block.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.IO;
using System.Threading;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.Scripting.Commands
{
    [Export, Export(typeof(IScriptPlayToyCommand))]
    public class RunScriptPlayToyCommand : CommandWithCubbyResultsBase, IScriptPlayToyCommand, IBlockSweeps
    {
        public override Exception CanExecuteException => null;

        private List<ICommandBase> _undoCmds = new List<ICommandBase>();

        public RunScriptPlayToyCommand(IFacade facade) : base(facade)
        {
        }

        public string ScriptFileName { get; set; }

        public override void Do(CancellationToken cancelToken = new CancellationToken())
        {
            // `File.Exists` is false for a null, empty or missing path, so the command fails here
            // before the ignore flag is touched.
            if (!File.Exists(ScriptFileName))
            {
                throw new CommandFailureException(CommandStrings.Missing_Script_File_Name);
            }

            // Set before the run and cleared after, so that set-active requests made while the
            // script runs are flagged to be ignored. The flag is cleared even if the script throws.
            Facade.PlayToysManager.IgnoreSetActivePlaytoy = true;
            try
            {
                // Capture starts before the run and is turned off after it, so only commands
                // issued during the script are collected.
                var commandTracker = new CaptureExternalCommands(Facade);
                RunSyncScript();
                var usedCommands = commandTracker.Off();

                _nestedCommands.AddRange(usedCommands);
            }
            finally
            {
                Facade.PlayToysManager.IgnoreSetActivePlaytoy = false;
            }
        }

        private void RunSyncScript()
        {
            if (!String.IsNullOrWhiteSpace(ScriptFileName))
            {
                var screenRunner = GarsaliaLightVmBase.Injector.GetInstance<IScriptRunner>();
                // The same source is handed to the engine and used for the wait. If it is
                // cancelled, the wait throws `OperationCanceledException`, which is swallowed, so
                // a cancelled run still lets the command finish normally.
                var cts = new CancellationTokenSource();

                try
                {
                    screenRunner.SpawnNewEngine(ScriptFileName, cts)
                        .Wait(cts.Token);
                }
                catch (OperationCanceledException)
                {
                }

                cts.Dispose();
            }
        }


        /// <summary>
        /// Always reports a fixed localized description, and the setter discards any assigned
        /// value.
        /// </summary>
        public override string Description
        {
            get => CommandStrings.Run_Script_Action_Description;
            set
            {
            }
        }
    }
}
