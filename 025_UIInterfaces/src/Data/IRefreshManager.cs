namespace UI.Interfaces.Data;

using System.Collections.Generic;

/// <summary>
/// Wraps instructitons involving dirty flags in a critical section, guaranteeing flags not to change 
/// while flags are being cleaned or locking up the UI from dirty flags being checked unecessarily
/// </summary>
public interface IRefreshManager
{
    /// <summary>
    /// Each pause must be paired with a resume, or refreshes stay held back.
    /// </summary>
    void PauseUpdateResponse();
    void ResumeUpdateResponse();
    /// <summary>
    /// Blocks until the queued refreshes are done.
    /// </summary>
    void WaitForRefreshesToComplete();
    /// <summary>
    /// Queues the item rather than refreshing it at once.
    /// </summary>
    void RequestRefresh(IRefreshable item);
    void RequestRefresh(IEnumerable<IRefreshable> refreshables);
}
