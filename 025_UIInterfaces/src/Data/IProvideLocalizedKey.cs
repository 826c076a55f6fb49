/*
 * A provider of string options that also returns the localized value for a given option.
 */
namespace UI.Interfaces.Data;

public interface IProvideLocalizedKey : IProvideAvailableOptions<string>
{
    string GetLocalizedValue(string selectableValueItem);
}
