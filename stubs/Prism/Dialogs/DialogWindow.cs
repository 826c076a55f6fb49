// Stand-in for Prism.Dialogs.DialogWindow of Prism.
using System.Windows;

namespace Prism.Dialogs
{
    /// <summary>
    /// A plain window sized to its dialog content.
    /// </summary>
    public class DialogWindow : Window, IDialogWindow
    {
        public DialogWindow()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
