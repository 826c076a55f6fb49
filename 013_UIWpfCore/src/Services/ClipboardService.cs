/*
 * Reads and writes the system clipboard as Unicode text through WPF's Clipboard class, so
 * round-tripped text keeps non-ASCII characters.
 */
using System.Composition;
using System.Windows;
using UI.Interfaces.UI;

namespace UI.WpfCore.Services;

/// <summary>
/// Clipboard services
/// </summary>
[Export(typeof(IClipboardService))]
public class ClipboardService : IClipboardService {
    /// <inheritdoc />
    public void SetTextAsUnicode(string text) {
        Clipboard.SetText(text, TextDataFormat.UnicodeText);
    }

    /// <inheritdoc />
    public string GetTextAsUnicode() {
        return Clipboard.GetText(TextDataFormat.UnicodeText);
    }
}
