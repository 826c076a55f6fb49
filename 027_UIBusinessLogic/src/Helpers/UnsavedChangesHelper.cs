/*
 * Asks the user what to do with unsaved document changes and returns true when the caller may go
 * on: there are no changes, the user discards, or a save completes.
 */
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Injection;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.BusinessLogic.Helpers
{
    public static class UnsavedChangesHelper
    {
        public static async Task<bool> ShowDialog(IFacade facade, string dialogText = null)
        {
            // A null facade makes the comparison null != 0, which is true, so the dialog is still
            // shown.
            if(facade?.DocumentChangeCount != 0)
            {

                var unsavedChanges = new GarsaliaMessageBox
                {
                    Title = PropertyStrings.Unsaved_Changes,
                    Header = PropertyStrings.You_have_unsaved_changes_,
                    IconResource = "ExclamationIconForDialog",
                    MiddleButton = DialogButton.Discard,
                    MiddleButtonShortcut = 'D',
                    RightButton = DialogButton.Cancel,
                    RightButtonShortcut = 'C',
                    CancelButton = DialogButton.Cancel
                };

                // Only licensed use gets the Save button and the message text; otherwise
                // dialogText is ignored and Discard is the default.
                if (Inspire.IsLicensed)
                {
                    unsavedChanges.Message = dialogText ?? PropertyStrings.Would_you_like_to_save_this_file_before_closing_;
                    unsavedChanges.LeftButtonShortcut = 'S';
                    unsavedChanges.LeftButton = DialogButton.Save;
                    unsavedChanges.DefaultButton = DialogButton.Save;
                }
                else
                {
                    unsavedChanges.DefaultButton = DialogButton.Discard;
                }

                var result = IoC.Current.Container.GetInstance<IGarsaliaMessageBoxService>()
                    .ShowCustom(unsavedChanges);

                // Saving returns the save action's own completion flag, so a save that does not
                // complete keeps the caller from proceeding.
                if(result == DialogButton.Save)
                {
                    var cmd = new SaveProjectFileUserAction(facade, false);
                    await cmd.ExecuteAsync(null);
                    return cmd.SaveCompleted;
                }

                // Cancel or any other result returns false.
                return result == DialogButton.Discard;
            }

            return true;
        }
    }
}
