/*
 * Chooses the header template for a grouped menu item from its header text: "Draw Borders" gets
 * SecondTierTemplate, and every other string, or any non-string item, gets FirstTierTemplate.
 */
using System.Windows;
using System.Windows.Controls;

namespace UI.WpfCore.Spreadsheet.Views
{
    public class RadMenuGroupItemHeaderTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FirstTierTemplate { get; set; }

        public DataTemplate SecondTierTemplate { get; set; }

        public DataTemplate ThirdTierTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is not string name)
                return FirstTierTemplate;

            // "Border" matches the default anyway; only "Draw Borders" changes the outcome.
            switch (name)
            {
                case "Border":
                    return FirstTierTemplate;
                case "Draw Borders":
                    return SecondTierTemplate;
                default:
                    return FirstTierTemplate;
            }
        }
    }
}
