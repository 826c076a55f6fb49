using System.Windows;

namespace UI.WpfCore.PropertiesDialogTemplates.ToleranceTemplates
{
    /// <summary>
    /// Interaction logic for ToleranceTableTemplates.xaml
    /// </summary>
    public partial class ToleranceTableTemplates : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToleranceTableTemplates"/> class.
        /// </summary>
        public ToleranceTableTemplates() => InitializeComponent();
    }
}
