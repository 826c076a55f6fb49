using System.Windows;

namespace UI.WpfCore.PropertiesDialogTemplates.ToleranceTemplates
{
    /// <summary>
    /// Interaction logic for EditToleranceValueTemplate.xaml
    /// </summary>
    public partial class EditToleranceValueTemplate : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditToleranceValueTemplate"/> class.
        /// </summary>
        public EditToleranceValueTemplate() => InitializeComponent();
    }
}
