/*
 * Icon kinds for a dialog; Info is an alias with the same value as Information.
 */
namespace UI.Interfaces.Dialogs
{
    public enum DialogIcon
    {
        UNKNOWN,
        Warning,
        Information,
        Question,
        Exclamation,
        Stop,
        Error,
        Caution,
        Halt,
        Info = Information
    }
}
