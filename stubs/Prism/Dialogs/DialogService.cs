// Stand-in for Prism.Dialogs.DialogService of Prism.
using Prism.Ioc;

namespace Prism.Dialogs
{
    /// <summary>
    /// Resolves the view registered under the name and shows it modally in a new dialog window owned by the active window.
    /// </summary>
    public class DialogService : IDialogService
    {
        private readonly IContainerExtension _containerExtension;

        public DialogService(IContainerExtension containerExtension)
        {
            _containerExtension = containerExtension;
        }

        public bool? ShowDialog(string name)
        {
            var window = (IDialogWindow)_containerExtension.Resolve(typeof(IDialogWindow));
            window.Content = _containerExtension.Resolve(typeof(object), name);
            window.Owner = System.Windows.Application.Current?.Windows.OfType<System.Windows.Window>().FirstOrDefault(w => w.IsActive);
            return window.ShowDialog();
        }
    }
}
