using UI.Interfaces.Dialogs;

namespace UI.Interfaces.Data;
using System.Threading.Tasks;
using GARSALIA.Data.Framework;

/// <summary>
/// Creates, opens, merges and saves projects.
/// </summary>
public interface IFacadeManager
{
    /// <summary>
    /// Starts an empty project.
    /// </summary>
    Task NewFacade();

    /// <summary>
    ///     Loads the given file in the correct context for the application (browser window, floating window, main app).
    /// </summary>
    /// <returns> BackedUpFileWasLoaded is set to True if was forced to load a file that was backed up. </returns>
    Task<LoadFileResult> OpenFile(string fileName, IProgressDialogStatusUpdater statusUpdater=null);

    /// <param name="parentToy">
    ///     The toy that will act as a parent to prevent the root cubby from having a collection of
    ///     merged cubbies outside of a single toy.
    /// </param>
    (Cubby, LoadFileResult) MergeFile(string filePath, IProgressDialogStatusUpdater statusUpdater, Toy parentToy);

    /// <summary>
    ///     Save given instance to the given file by invoking a commit to the facadeDB, and
    ///     stores meta data regarding the what and where the data was saved.
    /// </summary>
    /// <param name="instance">facade</param>
    /// <param name="testFile">attempted location to save the file</param>
    /// <returns>
    ///     Success if no issues were encountered.
    ///     ChangesAreBeingConfirmed - Nothing happened becuase changes are being confirmed (and save will be retried automatically)
    ///     NoFileLocation - Nothing happened because there is no file to save to.
    ///     FileReadOnly - Nothing happened because file is Read Only
    ///     FacadeHasFileLock - Nothing happened because this facade already has the file locked
    ///     FileAccessIsDenied - Nothing happened because the file cannot be accessed due to file permissions.
    ///     FileIsLocked - Nothing happened because the file is locked by another facade, which must be released to save
    ///     FailedToPatchBranch - something went wrong in the patching
    ///     NoChangesToSave - Nothing happened because there are no changes
    ///     ExternalExceptionError - Nothing happened because an unknown exception occured
    ///     FailedBackup - Save cancelled, unknown error occured while confirming changes.
    /// </returns>
    SaveState Save(IFacade instance, string testFile);
    /// <summary>
    /// Runs once when the application starts.
    /// </summary>
    Task Startup();
}
