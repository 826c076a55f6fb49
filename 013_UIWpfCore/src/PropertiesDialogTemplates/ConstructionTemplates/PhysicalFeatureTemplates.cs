using System.Windows;

namespace UI.WpfCore.PropertiesDialogTemplates.ConstructionTemplates
{
    /// <summary>
    /// Interaction logic for PhysicalFeatureTemplates.xaml
    /// </summary>
    public partial class PhysicalFeatureTemplates : ResourceDictionary
    {
    }
}
