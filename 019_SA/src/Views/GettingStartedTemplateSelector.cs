/*
 * Chooses the getting-started page template for a GettingStartedSteps value. A null item shows
 * WelcomePage, each of the four handled steps maps to its own template property, and any other
 * step value returns null. The item is cast directly, so a non-null item of an unrelated type
 * throws an InvalidCastException instead of reaching the default.
 */
using UI.BusinessLogic.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace SA.Views
{
    public class GettingStartedTemplateSelector : DataTemplateSelector
    {
        public DataTemplate WelcomePage { get; set; }
        public DataTemplate DefaultInstrument { get; set; }
        public DataTemplate ConfigureUnits { get; set; }
        public DataTemplate ConfigureGDT { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if(item == null)
            {
                return WelcomePage;
            }

            switch ((GettingStartedSteps) item)
            {
                case GettingStartedSteps.WelcomePage:
                    return WelcomePage;
                case GettingStartedSteps.DefaultInstrumentPage:
                    return DefaultInstrument;
                case GettingStartedSteps.UnitsAndPrecisionPage:
                    return ConfigureUnits;
                case GettingStartedSteps.ConfigureGDT:
                    return ConfigureGDT;
                default:
                    return null;
            }
        }
    }
}
