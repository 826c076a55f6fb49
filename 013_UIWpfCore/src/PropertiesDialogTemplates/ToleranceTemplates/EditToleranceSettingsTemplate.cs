using System.Windows;

namespace UI.WpfCore.PropertiesDialogTemplates.ToleranceTemplates
{
    /// <summary>
    /// Interaction logic for EditToleranceSettingsTemplate.xaml
    /// </summary>
    public partial class EditToleranceSettingsTemplate : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditToleranceSettingsTemplate"/> class.
        /// </summary>
        public EditToleranceSettingsTemplate() => InitializeComponent();
    }
}
