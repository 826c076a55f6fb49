using System.ComponentModel;
using UI.Interfaces.Data;

namespace UI.Interfaces.Commands.Base;
public interface ICommandUndoer : INotifyPropertyChanged, IDisposable
{
	void AddUndo(ICommandBase cmd);
	IAsyncCommand UndoLast { get; }
	bool CanUndo { get; }
	void Clear();
	string MenuName { get; }
	bool AffectsDocumentCount { get; }
	IList<UndoRedoStackItem> Undos { get; }
	/// <summary>
	/// Undoes the listed commands that are still on the stack.
	/// </summary>
	void UndoCommands(IEnumerable<ICommandBase> cmds);
	/// <summary>
	/// Raises change notification for bindings such as CanUndo and Undos.
	/// </summary>
	void RaiseChanges();
}
