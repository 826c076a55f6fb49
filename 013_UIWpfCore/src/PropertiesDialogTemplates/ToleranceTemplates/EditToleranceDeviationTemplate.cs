using System.Windows;

namespace UI.WpfCore.PropertiesDialogTemplates.ToleranceTemplates
{
    /// <summary>
    /// Interaction logic for EditToleranceDeviationTemplate.xaml
    /// </summary>
    public partial class EditToleranceDeviationTemplate : ResourceDictionary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditToleranceDeviationTemplate"/> class.
        /// </summary>
        public EditToleranceDeviationTemplate() => InitializeComponent();
    }
}
