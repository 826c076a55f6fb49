/*
 * Maps enum values to localization keys and back, gives a label, and lists the available enum
 * values next to the inherited string options.
 */
namespace UI.Interfaces.Data;

using System.Collections.Generic;

public interface IProvideLocalizedEnumKey<TEnum> : IProvideAvailableOptions<string> where TEnum : struct, System.Enum
{
    string GetLocalizationKey(TEnum selectedEnum);
    TEnum GetEnum(string localizationKey);
    string GetDisplayPropertyLabel();

    IEnumerable<TEnum> GetAvailableEnumOptions();
}
