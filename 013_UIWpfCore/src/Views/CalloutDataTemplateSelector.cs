/*
 * Chooses a callout's data template by the template name in its view model's callout info, using
 * the "CalloutNone" resource when the item is null or the name is empty.
 */
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Toys;

namespace UI.WpfCore.Views;

public class CalloutDataTemplateSelector : DataTemplateSelector
{
    public override DataTemplate SelectTemplate (object item, DependencyObject container)
    {
        string templateName = ((ICalloutViewModel)item)?.DataVM?.CalloutInfo.Template;
        if (string.IsNullOrEmpty(templateName))
        {
            templateName = "CalloutNone";
        }

        // FindResource throws when no resource has this key, and the result is null when the
        // resource is not a DataTemplate.
        return Application.Current.FindResource(templateName) as DataTemplate;
    }
}
