/*
 * A popup dialog that can be told to cancel when it closes.
 */
namespace UI.Interfaces.Settings;

public interface ICancelablePopupDialog
{
    void CancelOnClose();
}
