namespace UI.WpfCore.Commands;

/// <summary>
/// for communicating window state desired
/// </summary>
public enum DesiredWindowState
{
    /// <summary>
    /// Close sits beside the size states as another requested action.
    /// </summary>
    Max,
    Min,
    Normalize,
    Close
}
