namespace UI.BusinessLogic.Commands;

/// <summary>
/// Default leaves the choice of instance or all to the caller's context.
/// </summary>
public enum DeletionMode
{
    Default,
    DeleteInstance,
    DeleteAll
}
