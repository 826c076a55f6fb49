using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;
using BrasaVel.Actions.Base;
using BrasaVel.Data;

namespace BrasaVel.Actions
{
    /// <summary>
    /// Gets the full path to the current script.
    /// </summary>
    [ExposeToScripting(Description = "Get the full path to the current script.")]
    public class IN_GetScriptFullPath : ScriptingCommand
    {
        protected override async Task RunTask()
        {
            // Reads the path from the current service output. It is not checked here.
            ScriptPath= CurrentServiceOutput.FilePath;
        }
        /// <summary>
        /// Set after Run() completes.  Returns full script path.
        /// </summary>
        [Output(description: "Script Path - set after Run().")]
        public string ScriptPath { get; private set; }

    }
}
