/*
 * Loads the resource dictionary's XAML-defined templates when it is constructed.
 */
using System.Windows;

namespace UI.WpfCore.Controls.SettingsProfiles;

public partial class ManageSettingsProfilesTemplates : ResourceDictionary
{
    public ManageSettingsProfilesTemplates()
    {
        InitializeComponent();
    }
}
