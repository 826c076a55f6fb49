/*
 * Code-behind of a XAML resource dictionary; it only loads the markup.
 */
using System.Windows;

namespace UI.WpfCore.Views;

public partial class CalloutTemplates : ResourceDictionary
{
    public CalloutTemplates ()
    {
        InitializeComponent();
    }
}
