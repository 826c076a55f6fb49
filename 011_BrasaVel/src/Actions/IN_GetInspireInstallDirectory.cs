using System;
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;
using BrasaVel.Actions.Base;
using BrasaVel.Data;

namespace BrasaVel.Actions
{
    /// <summary>
    /// Gets the Inspire application directory - Installation directory.
    /// </summary>
    [ExposeToScripting(Description = "Returns Inspire application install directory.")]
    public class IN_GetInspireInstallDirectory : ScriptingCommand
    {
        /// <summary>
        /// Set after Run() completes with Inspire install directory.
        /// </summary>
        [Output(description: "Inspire application install directory.")]
        public string InstallDir { get; private set; }

        protected override async Task RunTask()
        {
            // This is the base folder of the running application's domain and normally ends with a
            // path separator.
            InstallDir = AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
