/*
 * Expander styles for settings profiles: two colours and a group box.
 */
namespace UI.BusinessLogic.Mapping;

public enum SettingsProfileExpanderType
{
      Blue
    , Yellow
    , GroupBox
}
