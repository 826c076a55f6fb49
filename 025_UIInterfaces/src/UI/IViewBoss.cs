/*
 * A view controller that can be shown and awaited, or shown without waiting.
 */
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;

namespace UI.Interfaces.UI;

public interface IViewBoss : IDisposable, IViewStateAware, IDriveDialog, IRefreshable
{
    Task Show();
    void ShowAndForget();
}
