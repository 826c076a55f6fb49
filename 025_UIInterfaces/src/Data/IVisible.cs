namespace UI.Interfaces.Data;

/// <summary>
/// Not to be confused with the VisibilityState enum.
/// </summary>
public interface IVisible : IRefreshable
{
    /// <summary>
    /// Reports whether something is currently shown; it does not give a VisibilityState.
    /// </summary>
    bool IsVisible { get; }
}
