/*
 * Sizes a ComboBox to its widest item. It expands the drop-down so item containers get generated,
 * measures each one at unconstrained size, then collapses the drop-down again. One handler serves
 * both generator status changes and drop-down opening, and acts only once the drop-down is open
 * and the containers exist.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace UI.WpfCore.Behaviors;

public static class ComboBoxExtensionMethods
{
	public static void SetWidthFromItems(this ComboBox comboBox)
	{
		// A fixed extra width is added to the widest item; for example, a widest item of 100 gives
		// a ComboBox width of 121.
		double comboBoxWidth = 21;

		// Create AutomationPeer
		ComboBoxAutomationPeer peer = new ComboBoxAutomationPeer(comboBox);

		// Get the Expand/Collapse pattern
		IExpandCollapseProvider expandCollapseProvider =
			(IExpandCollapseProvider)peer.GetPattern(PatternInterface.ExpandCollapse);

		//method to handle an event
		EventHandler eventHandler = null;
		eventHandler = new EventHandler(delegate
		{
			if (comboBox.IsDropDownOpen
			    && comboBox.ItemContainerGenerator.Status
			    == GeneratorStatus.ContainersGenerated)
			{
				double maxWidth = 0;
				foreach (var item in comboBox.Items)
				{
					ComboBoxItem comboBoxItem =
						comboBox.ItemContainerGenerator
							.ContainerFromItem(item) as ComboBoxItem;

					comboBoxItem.Measure(new Size(
						Double.PositiveInfinity,
						Double.PositiveInfinity));

					if (comboBoxItem.DesiredSize.Width > maxWidth)
					{
						maxWidth = comboBoxItem.DesiredSize.Width;
					}
				}

				comboBox.Width = comboBoxWidth + maxWidth;
				// The handler unhooks itself after the first measurement, so later openings don't
				// resize the box again.
				comboBox.ItemContainerGenerator.StatusChanged -= eventHandler;
				comboBox.DropDownOpened -= eventHandler;
				expandCollapseProvider.Collapse();
			}
		});

		//Add event handlers
		comboBox.ItemContainerGenerator.StatusChanged += eventHandler;
		comboBox.DropDownOpened += eventHandler;
		expandCollapseProvider.Expand();
	}
}
