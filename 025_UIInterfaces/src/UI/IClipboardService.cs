/*
 * Sets and gets clipboard text as Unicode.
 */
namespace UI.Interfaces.UI;

public interface IClipboardService
{
    void SetTextAsUnicode(string text);

    string GetTextAsUnicode();
}
