/*
 * Keeps redoable commands as UndoRedoStackItem entries behind a bindable RedoLast command, CanRedo
 * flag and MenuName, and raises property-change notifications.
 */
using System.ComponentModel;
using UI.Interfaces.Data;

namespace UI.Interfaces.Commands.Base;
public interface ICommandRedoer : INotifyPropertyChanged, IDisposable
{
	void AddRedo(ICommandBase cmd);
	IAsyncCommand RedoLast { get; }
	bool CanRedo { get; }
	void Clear();
	string MenuName { get; }
	bool AffectsDocumentCount { get; }
	IList<UndoRedoStackItem> Redos { get; }
	void RaiseChanges();
}
