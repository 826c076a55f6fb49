namespace UI.BusinessLogic.Scripting;

/// <summary>
/// Why a scripting member is marked deprecated.
/// </summary>
public enum DeprecationReason
{
    Renamed,
    Replaced,
    Removed
}
