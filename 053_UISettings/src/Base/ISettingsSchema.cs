/*
 * Declares a single settable boolean, DiskIsNewer, that settings schemas must expose.
 */
namespace UI.Settings.Base;

public interface ISettingsSchema
{
    bool DiskIsNewer { get; set; }
}
