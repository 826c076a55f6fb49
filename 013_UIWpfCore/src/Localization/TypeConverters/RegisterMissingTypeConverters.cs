/*
 * Adds the BitmapSource type converter to TypeDescriptor once per process, so that later converter
 * lookups for BitmapSource find it.
 */
using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace UI.WpfCore.Localization.TypeConverters;

public static class RegisterMissingTypeConverters
{
    /// <summary>
    /// Stops the attribute from being added again on later calls.
    /// </summary>
    private static bool registered;

    public static void Register()
    {
        if (registered)
        {
            return;
        }

        TypeDescriptor.AddAttributes(
            typeof(BitmapSource),
            new TypeConverterAttribute(typeof(BitmapSourceTypeConverter)));

        registered = true;
    }
}
