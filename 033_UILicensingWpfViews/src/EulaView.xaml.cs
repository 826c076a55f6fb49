/*
 * Recolors the whole rich text document of the EULA window once it loads, so that all its text
 * uses the application's primary foreground brush.
 */
using System.Composition;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using UI.WpfCore.WindowSupport;

namespace UI.Licensing.Wpf.Views
{
    /// <summary>
    /// Interaction logic for EulaView.xaml
    /// </summary>
    [Export]
    public partial class EulaView : GarsaliaWindow
    {
        public EulaView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var range = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
            // Falls back to black when the resource is missing or is not a SolidColorBrush.
            var inverseBrush = Application.Current.TryFindResource("PrimaryForegroundBrush") as SolidColorBrush ?? new SolidColorBrush(Colors.Black);
            range.ApplyPropertyValue(TextElement.ForegroundProperty, inverseBrush);
        }
    }
}
