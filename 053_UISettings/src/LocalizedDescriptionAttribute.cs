using System;
using System.ComponentModel;
using UI.Localization;

namespace UI.Settings;

/// <summary>
/// Description of an enum value, looked up by key in the localized strings; the key itself is
/// the text when no translation exists.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class LocalizedDescriptionAttribute : DescriptionAttribute
{
    private readonly string _key;

    public LocalizedDescriptionAttribute(string key) : base(key)
    {
        _key = key;
    }

    public override string Description =>
        Strings.ResourceManager.GetString(_key, Strings.Culture)
        ?? PropertyStrings.ResourceManager.GetString(_key, PropertyStrings.Culture)
        ?? _key;
}
