/*
 * Lists project settings options; the two members take the values 0 and 1.
 */
namespace UI.Interfaces.Settings;

public enum ProjectSettingsOptions
{
    InterfaceOptions,
    Interface
}
