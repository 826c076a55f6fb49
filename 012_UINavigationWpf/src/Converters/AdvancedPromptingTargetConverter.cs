/*
 * Reports whether a bound AdvancedPromptingTarget equals the target named by the converter
 * parameter, giving one boolean per name.
 */
using System.Globalization;
using System.Windows.Data;
using UI.Settings.SettingsModels;

namespace UI.Navigation.Wpf.Converters;

public class AdvancedPromptingTargetConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A value that is not this enum, including null, becomes a null mode, which equals no
        // target, so the result is false.
        AdvancedPromptingTarget? mode = value as AdvancedPromptingTarget?;
        String p = parameter as string;

        // Names compare case-sensitively: Actual with parameter "Actual" gives true, but with
        // "actual" or "Nominal" it gives false.
        if (mode == AdvancedPromptingTarget.Feature && p == "Feature")
        {
            return true;
        }
        else if (mode == AdvancedPromptingTarget.Actual && p == "Actual")
        {
            return true;
        }
        else if (mode == AdvancedPromptingTarget.Nominal && p == "Nominal")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
