/*
 * Code-behind that only loads the control's XAML-defined content.
 */
using System.Windows.Controls;

namespace UI.WpfCore.Controls
{
    public partial class ManageSettingsProfilesControl: UserControl
    {
        public ManageSettingsProfilesControl()
        {
            InitializeComponent();
        }
    }
}
