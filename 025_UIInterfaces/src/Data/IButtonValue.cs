/*
 * Bindable button state with an async command and an optional data supplier that can be null.
 */
using UI.Interfaces.Commands.Base;

namespace UI.Interfaces.Data;

public interface IButtonValue : IRefreshable
{
	bool IsVisible { get; }
	bool IsEnabled { get; }
	IAsyncCommand ExecuteCommand { get; }
	Func<IEnumerable<object?>>? Data { get; set; }
}
