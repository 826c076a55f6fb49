/*
 * A script help view model that takes its facade and an untyped shaper object through setters.
 */
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;

namespace UI.Interfaces;

public interface IScriptHelpViewModel : IViewBoss, IDisposable, IViewStateAware, IDriveDialog, IRefreshable
{
	void SetFacade(IFacade facade);

	void SetShaper(object shaper);
}
