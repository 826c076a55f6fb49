/*
 * Decides whether the drop placeholder shows while dragging over import format list boxes, then
 * lets the base provider place it.
 */
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Data;
using UI.Navigation.ViewModels;
using System.Windows.Controls;
using System.Windows;
using UI.WpfCore;

namespace UI.Navigation.Wpf.Behaviors
{
    public class ImportFormatCustomLinearDropVisualProvider : LinearDropVisualProvider
    {
        public override void VisualizeDropPlaceholderStarted(RadListBoxItem? container, Panel panel, object dataItem, FrameworkElement? dropVisual)
        {
            // Both values come from the list that holds the hovered container: its Tag as text and
            // its Name.
            string? draggingItemSource = container?.ParentSelector?.Tag.ToString();
            string? hoveringItemContainer = container?.ParentSelector?.Name;
            // The placeholder is visible when there is no hovered container, or when that list's
            // Name or Tag is UsedFieldsList. Otherwise it is hidden.
            if (container is null || hoveringItemContainer == "UsedFieldsList")
            {
                dropVisual.Visibility = Visibility.Visible;
            }
            else if(draggingItemSource == "UsedFieldsList")
            {
                dropVisual.Visibility = Visibility.Visible;
            }
            else
            {
                dropVisual.Visibility = Visibility.Hidden;
            }
            base.VisualizeDropPlaceholderStarted(container!, panel, dataItem, dropVisual!);
        }
    }
}
