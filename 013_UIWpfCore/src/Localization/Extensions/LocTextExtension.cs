using System.Windows.Markup;
using XAMLMarkupExtensions.Base;

namespace UI.WpfCore.Localization.Extensions;

/// <summary>
/// Localized text; subclasses reshape the text through <see cref="FormatText"/>.
/// </summary>
[MarkupExtensionReturnType(typeof(string))]
public class LocTextExtension : LocalizerExtension
{
    public LocTextExtension()
    {
    }

    public LocTextExtension(string key)
        : base(key)
    {
    }

    /// <summary>
    /// Shapes the localized text; the base returns it unchanged.
    /// </summary>
    protected virtual string FormatText(string target)
    {
        return target;
    }

    public override object FormatOutput(TargetInfo endPoint, TargetInfo info)
    {
        return FormatText(base.FormatOutput(endPoint, info) as string);
    }
}
