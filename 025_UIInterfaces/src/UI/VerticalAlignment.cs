/*
 * Vertical alignments; Middle is an alias of Center, so both equal 1.
 */
namespace UI.Interfaces.UI;

public enum VerticalAlignment
{
    Top,
    Center,
    Bottom,
    Stretch,
    Middle = Center
}
