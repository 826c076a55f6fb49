/*
 * A dialog view reduced to its settable DataContext, the object it binds to.
 */
namespace UI.Interfaces.Dialogs
{
    public interface IDialogView
    {
        object DataContext { get; set; }
    }
}
