/*
 * Picks the data template for a connection parameter item by its runtime type: four specific
 * wrapper types each get their own template, any other ConnectionParameterWrapper gets
 * DefaultTemplate, and anything else gets null.
 */
using System.Windows;
using System.Windows.Controls;
using UI.BusinessLogic.Bindables.Instruments;

namespace UI.Instruments.Wpf.Converters
{
	public class ConnectionWrapperTemplateSelector : DataTemplateSelector
	{
		public DataTemplate IpConnectionTemplate { get; set; }
		public DataTemplate IntConnectionTemplate { get; set; }
		public DataTemplate StringConnectionTemplate { get; set; }
		public DataTemplate CollectionTemplate { get; set; }
		public DataTemplate DefaultTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is IPConnectionParameterWrapper)
			{
				return IpConnectionTemplate;
			}

			if (item is IntConnectionParameterWrapper)
			{
				return IntConnectionTemplate;
			}

			if (item is StringConnectionParameterWrapper)
			{
				return StringConnectionTemplate;
			}

			if (item is CollectionLabeledValuesConnectionParameterWrapper)
			{
				return CollectionTemplate;
			}

			// Checks run top to bottom and the first match returns, so this general check only
			// sees items that none of the four checks above matched.
			if (item is ConnectionParameterWrapper)
			{
				return DefaultTemplate;
			}
			return null;
		}
	}
}
