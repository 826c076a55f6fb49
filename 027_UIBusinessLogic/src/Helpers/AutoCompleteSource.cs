using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.Injection;
using UI.Interfaces;
using UI.Localization;

namespace UI.BusinessLogic.Helpers;

public class AutoCompleteSource<TEnum>
    where TEnum : Enum
{
    public string TargetProperty { get; set; }
    public Type SourceType { get; set; }

    /// <summary>
    /// Lists every declared value of TEnum in declaration order; the name says descriptions, but
    /// the items are the raw enum values.
    /// </summary>
    public List<TEnum> GetTranslatedDescriptions
    {
        get
        {
            return Enum.GetValues(typeof(TEnum)).Cast<TEnum>().ToList();
        }
    }

    public string TestLocalizedString
    {
        get
        {
            return GetLocalizedValue();
        }
    }

    /// <summary>
    /// Calls the EnumHelper.GetLocalizationKey overload for each value's type through dynamic
    /// binding and discards the results, so a type without such an overload fails at run time; the
    /// return value is always empty.
    /// </summary>
    private string GetLocalizedValue()
    {
        foreach (var item in GetTranslatedDescriptions)
        {
            EnumHelper.GetLocalizationKey((dynamic)item);
        }

        return string.Empty;
    }
}
