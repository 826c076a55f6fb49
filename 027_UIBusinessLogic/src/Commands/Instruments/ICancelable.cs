/*
 * Exposes a settable token source, which may be null, for cancelling work.
 */
using System.Threading;

namespace UI.BusinessLogic.Commands.Instruments;

public interface ICancelable
{
    public CancellationTokenSource? CancellationTokenSource { get; set; }
}
