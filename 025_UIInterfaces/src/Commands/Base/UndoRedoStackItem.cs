/*
 * Holds a command together with an InUndo flag. Both are fixed at construction.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace UI.Interfaces.Commands.Base
{
    public class UndoRedoStackItem : INotifyPropertyChanged
    {

        public UndoRedoStackItem(bool undo, ICommandBase cmd)
        {
            InUndo = undo;
            Command = cmd;
        }

        public ICommandBase Command { get; private set; }
        public bool InUndo { get; }

        #region INotifyPropertyChanged Implementation
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// [CallerMemberName] fills propertyName with the calling member's name, so a property
        /// setter can call this with no argument.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
