/*
 * Shows a running script's output and focuses the CancelScript control as soon as the view is
 * built. Each text change scrolls the sending text box to its end, but only when that box's first
 * ScrollViewer descendant is visible.
 */
using System.Composition;
using System.Linq;
using System.Windows.Controls;
using UI.Interfaces.UI;
using UI.WpfCore.Services;

namespace UI.Scripting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for ScriptRunningView.xaml
    /// </summary>
    [Export]
    public partial class ScriptRunningView : UserControl, IView
    {
        public ScriptRunningView()
        {
            this.InitializeComponent();
            // Focus is set right after InitializeComponent, once the named control exists.
            CancelScript.Focus();
        }

        private void TextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ScrollToBottom(sender);
        }

        private  void ScrollToBottom(object sender)
        {

            var textBox = sender as TextBox;
            if (textBox?.FindVisualChildren<ScrollViewer>().FirstOrDefault() is { IsVisible: true } grid)
            {
                // The caret index is taken from the Output control's text length, while scrolling
                // applies to the sender.
                textBox.CaretIndex = Output.Text.Length;
                textBox.ScrollToEnd();
            }
        }
    }
}
