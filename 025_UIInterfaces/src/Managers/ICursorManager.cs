/*
 * Maps SaCursors values to a cursor object, and manages a prompt-driven cursor override that can
 * be swapped or cleared.
 */
namespace UI.Interfaces.Managers;

public interface ICursorManager
{
    object GetCursor(SaCursors newCursor);

    void OverrideCursorForPrompting(
        string dataTemplate,
        string promptContent,
        bool forceUpdate = false);

    void ClearCursorOverride();

    void SwapOverrideCursor(string dataTemplate);
}
