/*
 * Keeps the recorder's text box scrolled to its latest text. On each text change, if the box's
 * first ScrollViewer descendant is visible, the caret moves to the end and the view scrolls to the
 * bottom.
 */
using System.Composition;
using System.Linq;
using System.Windows.Controls;
using UI.Interfaces.UI;
using UI.WpfCore.Services;

namespace UI.Scripting.Wpf.Views
{
    /// <summary>
    /// Interaction logic for ScriptRecorderView.xaml
    /// </summary>
    [Export]
    public partial class ScriptRecorderView : UserControl, IView
    {
        public ScriptRecorderView()
        {
            this.InitializeComponent();

        }

        /// <summary>
        /// Hidden scroll viewers are skipped, so a collapsed box leaves its caret where it was.
        /// </summary>
        private void TextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox?.FindVisualChildren<ScrollViewer>().FirstOrDefault() is { IsVisible: true } grid)
            {
                textBox.CaretIndex = textBox.Text.Length;
                textBox.ScrollToEnd();
            }
        }
    }
}
