using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Tolerance.ToleranceTable;

namespace UI.WpfCore.PropertiesDialogTemplates.ToleranceTemplates
{
    /// <summary>
    /// The template selector.
    /// </summary>
    public class ToleranceTableTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the length and angle data template
        /// </summary>
        public DataTemplate LengthAndAngle { get; set; }

        /// <summary>
        /// Gets or sets the form and position data template
        /// </summary>
        public DataTemplate FormAndPosition { get; set; }

        /// <summary>
        /// Gets or sets the blank data template.
        /// </summary>
        public DataTemplate Blank { get; set; }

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
        public override DataTemplate SelectTemplate(object item, DependencyObject container) =>
            item switch
            {
                LengthAndAngleToleranceTableViewModel => this.LengthAndAngle,
                FormAndPositionToleranceTableViewModel => this.FormAndPosition,
                _ => this.Blank,
            };
    }
}
