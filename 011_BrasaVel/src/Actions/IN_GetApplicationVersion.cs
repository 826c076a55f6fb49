/*
 * Script command that reports the version of the entry assembly as a string in Version.
 */
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;
using System.Reflection;
using BrasaVel.Actions.Base;
using BrasaVel.Data;

namespace BrasaVel.Actions
{
    /// <summary>
    /// Gets the application version.
    /// </summary>
    [ExposeToScripting(Description = "Get the full path to the current script.")]
    public class IN_GetApplicationVersion : ScriptingCommand
    {
        [Run(Description = "Returns the Application version")]
        protected override async Task RunTask()
        {
            Version = Assembly.GetEntryAssembly()?.GetName()?.Version?.ToString() ?? "0.0.0.0";
        }
        /// <summary>
        /// Set after Run() completes will return the application version.
        /// </summary>
        [Output(description: "Application Version - set after Run().")]
        public string Version { get; private set; }

        public IN_GetApplicationVersion() : base()
        {

        }
    }
}
