// Stand-in for Prism.Dialogs.IDialogWindow of Prism.
using System.Windows;

namespace Prism.Dialogs
{
    /// <summary>
    /// The window a dialog view is shown in.
    /// </summary>
    public interface IDialogWindow
    {
        object Content { get; set; }

        Window Owner { get; set; }

        bool? ShowDialog();
    }
}
