using System.Windows;

namespace UI.WpfCore.InstrumentTemplates
{
    // Class name must match the filename, by convention in WPF.
    public partial class ActionParametersTemplates : ResourceDictionary
    {
        /// <summary>
        /// The parameterless constructor lets XAML create this dictionary; it adds no behaviour.
        /// </summary>
        public ActionParametersTemplates()
        {
        }
    }
}
