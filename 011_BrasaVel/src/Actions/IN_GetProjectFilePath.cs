using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using System.Threading.Tasks;
using GARSALIA.Core.Annotations;
using BrasaVel.Data;
using BrasaVel.Actions.Base;

namespace BrasaVel.Actions
{
    /// <summary>
    /// Gets the full path to the current open project.
    /// </summary>
    [ExposeToScripting(Description = "Get the full path to current project")]
    public class IN_GetProjectFilePath : ScriptingCommand
    {
        /// <summary>
        /// Gets full path to the current open project.
        /// </summary>
        protected override async Task RunTask()
        {
            // The value is whatever path the current facade reports. It is not checked here.
            ProjectFullPath = CurrentFacade.FilePath;
        }

        /// <summary>
        /// Set after Run() command finishes.  Returns full path to project.
        /// </summary>
        [Output(description: "Open Project Full Path")]
        public string ProjectFullPath { get; private set; }

    }
}
