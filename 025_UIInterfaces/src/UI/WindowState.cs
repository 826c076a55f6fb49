/*
 * Window states; Default is an alias of Normal, so both equal 0.
 */
namespace UI.Interfaces.UI;

public enum WindowState
{
    Normal,
    Minimized,
    Maximized,
    Default = Normal,
}
