using System.Windows;

namespace UI.WpfCore.PropertiesDialogTemplates.SettingsProfilesTemplates
{

    /// <summary>
    /// Interaction logic for SettingsProfilesExpanderTemplates.xaml
    /// </summary>
    public partial class SettingsProfilesExpanderTemplates : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsProfilesExpanderTemplates"/> class.
        /// </summary>
        public SettingsProfilesExpanderTemplates() => this.InitializeComponent();
    }
}
