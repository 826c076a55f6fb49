/*
 * Reads the actual size of a border passed as a plain object.
 */
namespace UI.Interfaces.UI;

public interface IBorderHelper
{
    Size GetActualSize(object border);
}
