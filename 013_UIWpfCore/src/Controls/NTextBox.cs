using System.Windows.Controls;

namespace UI.WpfCore.Controls
{
    /// <summary>
    /// The program's plain text box, used for names and values typed in trees, dialogs and spinners.
    /// </summary>
    public class NTextBox : TextBox
    {
    }
}
