/*
 * Chooses the heads-up display template from an instrument view model's type: blank when there is
 * no type, small for one instrument type, large otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using GARSALIA.Instruments.PluginSupport;
using UI.Interfaces.Data;

namespace UI.Instruments.Wpf.Converters
{
	public class HudTemplateSelector : DataTemplateSelector
	{
		public DataTemplate HudDisplayLarge { get; set; }
		public DataTemplate HudDisplaySmall { get; set; }
		public DataTemplate BlankHud { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// Null items and items that are not IInstrumentToyViewModel both give a null type
			// here.
			var type = (item as IInstrumentToyViewModel)?.Type;
			if (!type.HasValue)
			{
				return BlankHud;
			}
			if (type == InstType.VerticalDamperBumpSimulator18Inch)
			{
				return HudDisplaySmall;
			}
			return HudDisplayLarge;
		}
	}
}
