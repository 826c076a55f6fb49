/*
 * Shows error, information and warning boxes, each defaulting to StartupLocation.CenterOwner when
 * no location is given. ShowCustom takes a full GarsaliaMessageBox and returns a DialogButton, and
 * listeners can attach to the PreviewShow event.
 */
using UI.Interfaces.Dialogs;

namespace UI.Interfaces;

public interface IGarsaliaMessageBoxService
{
	void ShowError(string title, string header, string message, GarsaliaMessageBox.StartupLocation location = GarsaliaMessageBox.StartupLocation.CenterOwner);

	void ShowInformation(string title, string header, string message, GarsaliaMessageBox.StartupLocation location = GarsaliaMessageBox.StartupLocation.CenterOwner);

	void ShowWarning(string title, string header, string message, GarsaliaMessageBox.StartupLocation location = GarsaliaMessageBox.StartupLocation.CenterOwner);

	DialogButton ShowCustom(GarsaliaMessageBox options);

	event EventHandler PreviewShow;
}
