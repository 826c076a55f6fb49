// Stand-in for Prism.Dialogs.IDialogService of Prism.
namespace Prism.Dialogs
{
    /// <summary>
    /// Shows a view registered by name in a modal dialog window.
    /// </summary>
    public interface IDialogService
    {
        bool? ShowDialog(string name);
    }
}
