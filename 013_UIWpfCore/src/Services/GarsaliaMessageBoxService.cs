/*
 * Shows modal message boxes built from a GarsaliaMessageBox options object and returns the button
 * the user chose. ShowError, ShowInformation and ShowWarning pass through CreateDialog, which
 * picks the title fallback, icon resource and buttons for each DialogIcon, and then go on to
 * ShowModal. ShowCustom hands caller-built options straight to ShowModal. ShowModal raises
 * PreviewShow, picks an owner window and asks the injected IGarsaliaMessageBox view to display the
 * box on the UI thread. When called from another thread, it blocks that thread until the queued UI
 * work has run, so the returned result is read after the box has been handled.
 */
using System;
using System.Composition;
using System.Linq;
using System.Threading;
using System.Windows;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.WpfCore.WindowSupport;

namespace UI.WpfCore.Services
{
    /// <summary>
    /// Exported without [Shared], so System.Composition creates a separate instance for each
    /// import, and PreviewShow subscribers only see boxes shown through the instance they
    /// subscribed to.
    /// </summary>
    [Export(typeof(IGarsaliaMessageBoxService))]
    public class GarsaliaMessageBoxService : GarsaliaLightVmBase, IGarsaliaMessageBoxService
    {
        /// <summary>
        /// Parameterless importing constructor: the composition container needs no dependencies to
        /// build this service.
        /// </summary>
        [ImportingConstructor]
        public GarsaliaMessageBoxService()
        {
        }

        /// <summary>
        /// Raised with null event args before a box is shown, on whichever thread called the show
        /// method.
        /// </summary>
        public event EventHandler PreviewShow;
        public void ShowError(string title, string header, string message, GarsaliaMessageBox.StartupLocation location = GarsaliaMessageBox.StartupLocation.Centered)
        {
            ShowMessage(title, header, message, DialogIcon.Error, location);
        }

        public void ShowInformation(string title, string header, string message, GarsaliaMessageBox.StartupLocation location = GarsaliaMessageBox.StartupLocation.Centered)
        {
            ShowMessage(title, header, message, DialogIcon.Info, location);
        }

        public void ShowWarning(string title, string header, string message, GarsaliaMessageBox.StartupLocation location = GarsaliaMessageBox.StartupLocation.Centered)
        {
            ShowMessage(title, header, message, DialogIcon.Warning, location);
        }

        /// <summary>
        /// The caller supplies every option, including buttons and shortcuts; the return value is
        /// whatever ShowModal leaves in options.Result.
        /// </summary>
        public DialogButton ShowCustom(GarsaliaMessageBox options)
        {
            return ShowModal(options);
        }

        private DialogButton ShowModal(GarsaliaMessageBox message)
        {
            PreviewShow?.Invoke(this, null);
            // Cleared first so that an options object shown a second time does not report the
            // previous answer; if no box view is resolved, None is what comes back.
            message.Result = DialogButton.None;
            // On the UI thread the box is shown directly; from any other thread the same work is
            // queued to the dispatcher instead.
            if (Dispatcher.CheckAccess())
            {
                // Owner is the preferred owner, otherwise the active GarsaliaWindow, otherwise null.
                var owner = message.PreferredOwner ?? Application.Current.Windows.OfType<GarsaliaWindow>().FirstOrDefault(w => w.IsActive);
                // The null-conditional call means that when no IGarsaliaMessageBox implementation
                // is resolved, nothing is displayed and Result stays None.
                Injector
                    .GetInstance<UI.Interfaces.Dialogs.WarningViews.IGarsaliaMessageBox>()
                    ?.ShowModal(message, owner);
            }
            else
            {
                // Unsignalled event that holds the calling thread until the queued dispatcher
                // action below has finished.
                var wait = new ManualResetEvent(false);

                Dispatcher.BeginInvoke(new Action(() =>
                {
                    var owner = message.PreferredOwner ?? Application.Current.Windows.OfType<GarsaliaWindow>().FirstOrDefault(w => w.IsActive);
                    // Off the UI thread, the main window is a further fallback when no
                    // GarsaliaWindow is active.
                    owner ??= Application.Current.MainWindow as GarsaliaWindow;
                    Injector
                        .GetInstance<UI.Interfaces.Dialogs.WarningViews.IGarsaliaMessageBox>()
                        ?.ShowModal(message, owner);
                    // Signalled only after ShowModal on the view has returned, so the waiting
                    // thread resumes once the box is done.
                    wait.Set();
                }));

                // Blocks the calling thread; the dispatcher thread must be free to run the queued
                // action for this call to return.
                wait.WaitOne();
            }

            // Result is filled in by the box view; in both branches this read happens after the
            // display call has returned.
            return message.Result;
        }

        /// <summary>
        /// Shows a simplified Modal messagebox
        /// </summary>
        /// <param name="title">Title (window title)</param>
        /// <param name="header">Header (big bold headline)</param>
        /// <param name="message">Message (some additional infos)</param>
        /// <param name="icon">All MessageBoxDialog.Icons</param>
        private void ShowMessage(string title, string header, string message, DialogIcon icon, GarsaliaMessageBox.StartupLocation location = GarsaliaMessageBox.StartupLocation.Centered)
        {
            // Builds the options from the icon kind; when title is null, it falls back to a
            // localized string for that kind.
            var dlg = CreateDialog(title, header, message, icon, location);
            PreviewShow?.Invoke(this, null);

            ShowModal(dlg);
        }

        private static GarsaliaMessageBox CreateDialog(string title, string header, string message, DialogIcon icon,
            GarsaliaMessageBox.StartupLocation location = GarsaliaMessageBox.StartupLocation.Centered)
        {
            GarsaliaMessageBox dlg = null;
            // Each case sets the buttons, default button and one-letter shortcuts. For example,
            // Question gives Yes on the right with shortcut 'Y', No on the left with 'N', and No
            // as the default, while the other cases show a single OK button bound to 'O'. An icon
            // value with no case leaves dlg null, and null is returned.
            switch (icon)
            {
                case DialogIcon.Info:
                    dlg = new GarsaliaMessageBox
                    {
                        Title = title ?? UI.Localization.PropertyStrings.Information,
                        Header = header,
                        Message = message,
                        IconResource = "",
                        RightButton = DialogButton.OK,
                        DefaultButton = DialogButton.OK,
                        RightButtonShortcut = 'O',
                        Location = location
                    };
                    break;

                case DialogIcon.Question:
                    dlg = new GarsaliaMessageBox
                    {
                        Title = title ?? UI.Localization.Strings.Question,
                        Header = header,
                        Message = message,
                        IconResource = "",
                        RightButton = DialogButton.Yes,
                        LeftButton = DialogButton.No,
                        DefaultButton = DialogButton.No,
                        RightButtonShortcut = 'Y',
                        LeftButtonShortcut = 'N',
                        Location = location
                    };
                    break;

                case DialogIcon.Halt:
                    dlg = new GarsaliaMessageBox
                    {
                        Title = title ?? UI.Localization.Strings.Halt_,
                        Header = header,
                        Message = message,
                        IconResource = "ExclamationIconForDialog",
                        RightButton = DialogButton.OK,
                        DefaultButton = DialogButton.OK,
                        RightButtonShortcut = 'O',
                        Location = location
                    };
                    break;

                case DialogIcon.Error:
                    dlg = new GarsaliaMessageBox
                    {
                        Title = title ?? UI.Localization.PropertyStrings.Error,
                        Header = header,
                        Message = message,
                        IconResource = "StopIconForDialog",
                        RightButton = DialogButton.OK,
                        DefaultButton = DialogButton.OK,
                        RightButtonShortcut = 'O',
                        Location = location
                    };
                    break;

                case DialogIcon.Warning:
                    dlg = new GarsaliaMessageBox
                    {
                        Title = title ?? UI.Localization.Strings.Warning,
                        Header = header,
                        Message = message,
                        IconResource = "ExclamationIconForDialog",
                        RightButton = DialogButton.OK,
                        DefaultButton = DialogButton.OK,
                        RightButtonShortcut = 'O',
                        Location = location
                    };
                    break;
            }

            return dlg;
        }
    }
}
