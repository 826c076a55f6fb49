/*
 * Chooses each chart point's template. DefaultTemplate is used only when the point's DataItem is
 * an ErrorItemWrapper with a non-null GetDeleteCommand.
 */
using System.Windows;
using Telerik.Charting;
using System.Windows.Controls;
using UI.BusinessLogic.Bindables.Components;

namespace UI.Reporting.Views;

public class ChartItemStyle : DataTemplateSelector {
    public DataTemplate BlankTemplate { get; set; }
    public DataTemplate DefaultTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item, DependencyObject container) {
        var dataPoint = item as CategoricalDataPoint;
        // Non-point items, a null item or another DataItem type all yield null here and fall
        // through to BlankTemplate.
        var dataItem = (dataPoint as DataPoint)?.DataItem as ErrorItemWrapper;
        if (dataItem != null && dataItem.GetDeleteCommand != null) {
            return DefaultTemplate;
        }

        return BlankTemplate;
    }
}
