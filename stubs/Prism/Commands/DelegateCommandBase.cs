// Stand-in for Prism.Commands.DelegateCommandBase of Prism.
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>
    /// An ICommand whose CanExecuteChanged is raised on demand, on the thread that made the command.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public virtual event EventHandler CanExecuteChanged;

        /// <summary>
        /// Unlike Prism, which routes this call through a protected virtual OnCanExecuteChanged,
        /// this version gives subclasses no hook to override.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler == null)
            {
                return;
            }
            if (_synchronizationContext != null && _synchronizationContext != SynchronizationContext.Current)
            {
                _synchronizationContext.Post(_ => handler(this, EventArgs.Empty), null);
            }
            else
            {
                handler(this, EventArgs.Empty);
            }
        }

        void ICommand.Execute(object parameter) => Execute(parameter);

        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);

        protected abstract void Execute(object parameter);

        protected abstract bool CanExecute(object parameter);
    }
}
