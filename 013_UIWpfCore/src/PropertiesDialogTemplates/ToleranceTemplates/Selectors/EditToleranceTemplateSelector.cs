using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Tolerance;
using UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel;
using UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel.ToleranceViewModel;

namespace UI.WpfCore.PropertiesDialogTemplates.ToleranceTemplates.Selectors
{
    /// <summary>
    /// The tolerance template selector.
    /// </summary>
    public class EditToleranceTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the blank data template
        /// </summary>
        public DataTemplate Blank { get; set; }

        /// <summary>
        /// Gets or sets the nominal value data template
        /// </summary>
        public DataTemplate ToleranceValueTemplate { get; set; }

        /// <summary>
        /// Gets or sets the nominal deviation data template
        /// </summary>
        public DataTemplate ToleranceDeviationTemplate { get; set; }

        /// <summary>
        /// Gets or sets the nominal settings data template
        /// </summary>
        public DataTemplate ToleranceSettingsTemplate { get; set; }

        /// <summary>
        /// The select template.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="container">
        /// The container.
        /// </param>
        /// <returns>
        /// The <see cref="DataTemplate"/>.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Order matters only if the types inherit from one another; the first matching arm
            // wins and anything unmatched, including null, gets Blank.
            return item switch
            {
                UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel.ToleranceViewModel.ToleranceViewModel => this.ToleranceValueTemplate,
                ToleranceDeviationViewModel => this.ToleranceDeviationTemplate,
                ToleranceSettingsViewModel => this.ToleranceSettingsTemplate,
                _ => this.Blank,
            };
        }
    }
}
