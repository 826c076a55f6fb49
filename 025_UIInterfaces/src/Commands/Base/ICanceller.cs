/*
 * Exposes a CancellationTokenSource with Cancel and a CancelOnDispose call that returns an
 * IDisposable.
 */
namespace UI.Interfaces.Commands.Base;

public interface ICanceller
{
	void Cancel();

	CancellationTokenSource CurrentToken { get; }

	IDisposable CancelOnDispose();
}
