/*
 * Prompts to load a project, imports files, and updates the state of open windows. The project
 * path is optional and defaults to null.
 */
namespace UI.Interfaces.Data;
using System.Collections.Generic;
using System.Threading.Tasks;

public interface IManageProjectFiles
{
    Task PromptToLoadProject(string filePath = null);
    Task ImportFiles(IEnumerable<string> filePaths);
    void UpdateOpenWindowStates();
}
