/*
 * Scripting command with no inputs that saves the current project to the facade's own file path,
 * overwriting the existing file.
 */
using BrasaVel.Actions.Base;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.FileOperations
{
    [Category("File Operations")]
    [ExposeToScripting(Description = "Saves current project file.")]
    public class IN_SaveFile : ScriptingCommandWithFacade<SaveProjectFileCommand>
    {
        /// <summary>
        /// The path is read from CurrentFacade when the command is built, so it is the project path
        /// current at that moment.
        /// </summary>
        protected override SaveProjectFileCommand OnGetCommandFromThis()
        {
            return new SaveProjectFileCommand(CurrentFacade, CurrentFacade.FilePath, false, SaveBehaviorOption.Overwrite);
        }
    }
}
