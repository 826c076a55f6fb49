/*
 * Code-behind for a XAML resource dictionary; the constructor only loads its markup.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace UI.WpfCore.PropertiesDialogTemplates.GroupMeasurementTemplates;

public partial class AutoMeasurePointsTemplates : ResourceDictionary
{
    public AutoMeasurePointsTemplates()
    {
        InitializeComponent();
    }
}
