/*
 * Declares a localizer markup extension whose XAML result type is BitmapSource; the optional key
 * goes to the base class.
 */
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace UI.WpfCore.Localization.Extensions;

[MarkupExtensionReturnType(typeof(BitmapSource))]
public class LocImageExtension : LocalizerExtension
{
    public LocImageExtension()
    {
    }

    public LocImageExtension(string key)
        : base(key)
    {
    }
}
