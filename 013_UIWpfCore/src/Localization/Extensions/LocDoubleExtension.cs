/*
 * Declares a localizer markup extension whose XAML result type is double; the optional key goes to
 * the base class.
 */
using System.Windows.Markup;

namespace UI.WpfCore.Localization.Extensions;

[MarkupExtensionReturnType(typeof(double))]
public class LocDoubleExtension : LocalizerExtension
{
    public LocDoubleExtension()
    {
    }

    public LocDoubleExtension(string key)
        : base(key)
    {
    }
}
