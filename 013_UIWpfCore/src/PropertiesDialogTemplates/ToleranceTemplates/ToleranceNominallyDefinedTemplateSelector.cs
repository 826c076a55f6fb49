using System;
using System.Windows;
using System.Windows.Controls;
using GARSALIA.Core.Tolerance;
using UI.BusinessLogic.ViewModels.Tolerance;
using UI.Interfaces;

namespace UI.WpfCore.PropertiesDialogTemplates.ToleranceTemplates
{
    /// <summary>
    /// The tolerance template selector.
    /// </summary>
    public class ToleranceNominallyDefinedTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the blank data template
        /// </summary>
        public DataTemplate Blank { get; set; }

        /// <summary>
        /// Gets or sets the custom data template
        /// </summary>
        public DataTemplate Custom { get; set; }

        /// <summary>
        /// Gets or sets the nominally defined data template
        /// </summary>
        public DataTemplate NominallyDefined { get; set; }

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
            // Non-string items, such as a watermark view model, get the blank template.
            if (item is not string language) return this.Blank; //It could still be a MultipleWatermarkViewModel

            // The mixed-values watermark string shows blank instead of being parsed as a tolerance
            // kind.
            if (DisplayPropertyConstants.MultipleWatermark.Equals(language)) return this.Blank;

            // Maps the localized display string back to its enum, so the item must be text from
            // the same provider.
            var ToleranceDefinedBy = ToleranceSettingsViewModel.LocalizedProvider.GetEnum(language);

            // Any enum value other than User or Norm throws, so a new kind needs a case
            // here.
            return ToleranceDefinedBy switch
            {
                ToleranceDefinedBy.User => this.Custom,
                ToleranceDefinedBy.Norm => this.NominallyDefined,
                _ => throw new NotImplementedException()
            };
        }
    }
}
