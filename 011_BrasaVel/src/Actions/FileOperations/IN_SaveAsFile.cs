/*
 * Scripting command that saves the current project under a path given by the script. An empty or
 * whitespace path is rejected before any command is built. The path is run through InputValidator
 * and then passed to SaveProjectFileCommand with overwrite behavior.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Data;

namespace BrasaVel.Actions.FileOperations
{
    [Category("File Operations")]
    [ExposeToScripting(Description = "Saves current project file as a specified file path/name.")]
    public class IN_SaveAsFile : ScriptingCommandWithFacade<SaveProjectFileCommand>
    {
        public IN_SaveAsFile()
        {
        }

        /// <summary>
        /// Script-facing constructor; FilePath is a required input, so the parameterless form
        /// leaves it for the script to set.
        /// </summary>
        public IN_SaveAsFile(string filePath)
        {
            FilePath = filePath;
        }

        [Input("The project file path to save as.", required: true)]
        public string FilePath { get; set; }

        protected override SaveProjectFileCommand OnGetCommandFromThis()
        {
            // Null, empty or whitespace-only paths fail here with a Failure-level
            // ScriptCommandException, so no save command is created.
            if (string.IsNullOrWhiteSpace(FilePath))
            {
                throw new ScriptCommandException("No file path given.",
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            string file;
            InputValidator.Parse(() => FilePath, out file);

            // The false flag and SaveBehaviorOption.Overwrite are the same as in IN_SaveFile, so
            // the two commands differ only in the path they pass.
            return new SaveProjectFileCommand(CurrentFacade, FilePath, false, SaveBehaviorOption.Overwrite);
        }
    }
}
