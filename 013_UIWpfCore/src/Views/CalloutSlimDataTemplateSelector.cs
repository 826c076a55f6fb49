/*
 * Chooses a template for two kinds of slim callout view model by the template name in their
 * callout info. Any other item gets "CalloutNone".
 */
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;

namespace UI.WpfCore.Views;

public class CalloutSlimDataTemplateSelector : DataTemplateSelector
{
    public override DataTemplate SelectTemplate (object item, DependencyObject container)
    {
        string templateName;
        if (item is CalloutRegionalValueToyViewModel dataVm)
        {
            templateName = dataVm.CalloutInfo.Template;
        }
        else if (item is DrawingRegionalCalloutToyViewModel drawingRegionalVm)
        {
            // Drawing callouts keep their callout info on the wrapped regional callout view model,
            // not on themselves.
            templateName = drawingRegionalVm.RegionalCalloutVm.CalloutInfo.Template;
        }
        else
        {
            templateName = "CalloutNone";
        }

        // TryFindResource returns null for a missing key, so an unknown name gives no template
        // instead of an exception.
        return (DataTemplate)Application.Current.TryFindResource(templateName);
    }
}
