/*
 * User control whose content and layout come entirely from its XAML.
 */
using System.Windows.Controls;

namespace UI.WpfCore.Controls.SettingsProfiles;

public partial class ReviewSettingsProfilesControl : UserControl
{
    public ReviewSettingsProfilesControl()
    {
        InitializeComponent();
    }
}
