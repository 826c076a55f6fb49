/*
 * Declares a localizer markup extension whose XAML result type is Brush; the optional key goes to
 * the base class.
 */
using System.Windows.Markup;
using System.Windows.Media;

namespace UI.WpfCore.Localization.Extensions;

[MarkupExtensionReturnType(typeof(Brush))]
public class LocBrushExtension : LocalizerExtension
{
    public LocBrushExtension()
    {
    }

    public LocBrushExtension(string key)
        : base(key)
    {
    }
}
