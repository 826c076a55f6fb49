using System.Windows;

namespace UI.WpfCore.PropertiesDialogTemplates
{
    /// <summary>
    /// Interaction logic for ToyPropertyTemplates.xaml
    /// </summary>
    public partial class ToyPropertyTemplates : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToyPropertyTemplates"/> class.
        /// </summary>
        public ToyPropertyTemplates() => InitializeComponent();
    }
}
