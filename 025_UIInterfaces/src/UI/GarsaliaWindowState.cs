/*
 * Window states Normal, Minimized and Maximized, with the values 0 to 2.
 */
namespace UI.Interfaces.UI;

public enum GarsaliaWindowState
{
    Normal,
    Minimized,
    Maximized,
}
