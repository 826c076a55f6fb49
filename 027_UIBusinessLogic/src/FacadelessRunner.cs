/*
 * A single shared command runner, created in the static constructor, runs the new-file and
 * open-file commands for static helpers.
 */
using System;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;

namespace UI.BusinessLogic
{
    public class FacadelessRunner : QueuedCommandRunner
    {
        static FacadelessRunner()
        {
            Runner = new FacadelessRunner();
        }

        public FacadelessRunner() : base(null, null, null, false)
        {
        }

        public static FacadelessRunner Runner { get; }

        public static async Task RunNewFile()
        {            
            await Runner.Run(new NewFileCommand());
        }
        /// <summary>
        /// Waits for the open command to finish, passes its result and the path to the shared
        /// finishing step, then returns that same result.
        /// </summary>
        public static async Task<LoadFileResult> RunOpenFile(String path)
        {
            OpenFileCommand cmd = new OpenFileCommand(path);
            await Runner.Run(cmd);
            await OpenFileUserActionBase.Finish(cmd.Result, path);
            return cmd.Result;
        }
    }
}
