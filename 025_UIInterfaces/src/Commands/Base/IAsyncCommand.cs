/*
 * Awaitable command contracts that also satisfy ICommand for binding.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace UI.Interfaces.Commands.Base;

public interface IAsyncCommand : ICommand
{
	Task ExecuteAsync(object? parameter = null);
	void RaiseCanExecuteChanged();
}

/// <summary>
/// Contravariant in TArg, so an IAsyncCommand&lt;object&gt; can be used as an
/// IAsyncCommand&lt;string&gt;.
/// </summary>
public interface IAsyncCommand<in TArg> : ICommand
{
	Task ExecuteAsync(TArg parameter);
    void RaiseCanExecuteChanged();
}
