using System;
using System.Diagnostics;
using System.Threading;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// A simple command to run an external program.
    /// </summary>
    public class RunProgramCommand : CommandBase
    {
        #region Properties

        /// <summary>
        /// Path to the executable
        /// </summary>
        public string ExternalCommandPath { get; }

        /// <summary>
        /// The arguments to be supplied while executing the program
        /// </summary>
        public string CommandArguments { get; }

        /// <summary>
        /// If this is false, the program that is run will
        /// run asynchronously
        /// </summary>
        public bool TimeoutValue { get; }

        /// <summary>
        /// The timeout value to use
        /// </summary>
        public double TimeoutDurationValue { get; }

        #endregion Properties

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="facade"></param>
        /// <param name="executableFilePath">fullpath to the executable (.exe or batch file)</param>
        /// <param name="args">Full arguments to run the program with</param>
        /// <param name="waitUntilFinished">set false to return immediately and not wait for the external program to finish</param>
        /// <param name="timeoutWaitValue">time in milliseconds to wait until process completes</param>
        public RunProgramCommand(IFacade facade, string executableFilePath, string args, bool waitUntilFinished,
            double timeoutWaitValue = 10000)
            : base(facade)
        {
            // Despite its name, TimeoutValue holds the wait flag, and TimeoutDurationValue holds
            // the wait length in milliseconds.
            this.ExternalCommandPath = executableFilePath;
            this.CommandArguments = args;
            this.TimeoutValue = waitUntilFinished;
            this.TimeoutDurationValue = timeoutWaitValue;
        }

        public override Exception CanExecuteException => null;

        public override void Do(CancellationToken cancelToken = default)
        {
            // A null or empty path makes this a silent no-op; nothing is started and no exception
            // is raised.
            if (!(string.IsNullOrEmpty(this.ExternalCommandPath)))
            {
                Process p = new Process
                {
                    StartInfo = { FileName = this.ExternalCommandPath, Arguments = this.CommandArguments, }
                };
                p.Start();
                if (this.TimeoutValue)
                {
                    // The double is truncated to int, so 10000.9 waits 10000 ms. When the wait
                    // times out, the process keeps running and Do returns anyway.
                    p.WaitForExit((int) this.TimeoutDurationValue);
                }
            }
        }
        /// <summary>
        /// An external program cannot be reverted, so this command never takes part in undo.
        /// </summary>
        protected override bool Undoable => false;
        public override string Description { get => CommandStrings.Run_Program_Command; set { } }
    }
}
