namespace UI.BusinessLogic.Commands;

/// <summary>
/// Default leaves the choice of instance or all to the caller's context.
/// </summary>
public enum DeletionMode
{
    Default,
    DeleteInstance,
    DeleteAll,
    // The drawing window's cut removes the cut items' own holders; a toy goes only with its last copy.
    DeleteOnlyIfLastCopy = DeleteInstance
}
