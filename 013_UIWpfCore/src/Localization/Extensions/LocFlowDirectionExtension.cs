/*
 * Declares a localizer markup extension whose XAML result type is FlowDirection, so one resource
 * key can switch layout direction; the optional key goes to the base class.
 */
using System.Windows;
using System.Windows.Markup;

namespace UI.WpfCore.Localization.Extensions;

[MarkupExtensionReturnType(typeof(FlowDirection))]
public class LocFlowDirectionExtension : LocalizerExtension
{
    public LocFlowDirectionExtension()
    {
    }

    public LocFlowDirectionExtension(string key)
        : base(key)
    {
    }
}
