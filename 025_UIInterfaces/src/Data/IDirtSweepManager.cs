namespace UI.Interfaces.Data;
using System.Threading;

/// <summary>
/// Runs sweeps over the building.
/// </summary>
public interface IDirtSweepManager
{
    /// <summary>
    ///     Runs DirtSweep on the building up to <see cref="DefaultDirtSweepDurationMilliSeconds" /> time
    /// </summary>
    void RequestSweep(CancellationToken cancellationToken = default);

    /// <summary>
    ///     Runs DirtSweep on the building without a time limit
    /// </summary>
    void DemandSweep(CancellationToken cancellationToken = default);
}
