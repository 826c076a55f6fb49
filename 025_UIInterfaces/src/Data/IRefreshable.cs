namespace UI.Interfaces.Data;

/// <summary>
///     Grey area between display properties. Complex class which needs to query the inner objects
/// </summary>
public interface IRefreshable
{
    /// <summary>
    ///     private method causes memory issues when using lambda inside of it.
    ///     So made it public with a method that can't be somehow captured by a lambda
    /// </summary>
    void ProcessorRefresh();
}
