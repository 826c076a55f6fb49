/*
 * Backs the main window as one shared, exported view model. It supplies the window title, a close
 * command, the workspace manager and the top-left corner of the virtual screen. Closing goes
 * through the app event system: OnAppClose fires the CloseApplication event, which the constructor
 * has routed to OnRequestAppCloseEvent. That handler checks for unsaved changes, marks the
 * ShellView as shutting down and then closes the app. The license-state handler is attached in the
 * constructor and detached in OnDispose.
 */
using System.Composition;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Localization;
using SA.Views;
using UI.Interfaces;

namespace SA.ViewModel
{
    [Export]
    [Shared]
    public class ShellViewModel : ViewModelBase
    {
        /// <summary>
        /// Built on every read, so a licensed install gets the bare name and an unlicensed one gets
        /// the name plus a space and the localized viewer string.
        /// </summary>
        public string WindowTitle => "Inspire" + (Inspire.IsLicensed ? string.Empty : " " + Strings.Viewer);

        // Instantiate anything we need right away...
        public ShellViewModel()
            :base(true, true, true, true, null)
        {
            // This lives in GARSALIALightVMBase, and we need to forward it as AppProject is the one who fires it off under these circumstances..
            Notifier.RegisterAppEvent(AppProjectEvent.CloseApplication, OnRequestAppCloseEvent);
            // The event is static, so this subscription would keep the view model reachable until
            // OnDispose removes it.
            Inspire.OnLicenseStateChanged += InspireOnOnLicenseStateChanged;
        }

        protected override void OnDispose()
        {
            Inspire.OnLicenseStateChanged -= InspireOnOnLicenseStateChanged;
            base.OnDispose();
        }

        private void InspireOnOnLicenseStateChanged(bool islicensed)
        {
            // WindowTitle has no setter that could raise this itself, so bindings only re-read the
            // title when this notification fires.
            RaisePropertyChanged(nameof(WindowTitle));
        }

        public ICommand OnAppClose
        {
            get
            {
                // Each read of the property builds a new command, and the lambda ignores its
                // parameter.
                return new AsyncDelegateCommand(async (_) =>
                    {
                        // Nothing closes here; the registered OnRequestAppCloseEvent handler does
                        // the work once the event fires.
                        await Notifier.FireAppEvent(AppProjectEvent.CloseApplication, Facade);
                    }
                );
            }
        }

        /// <summary>
        /// Resolved from the injector on each access rather than cached.
        /// </summary>
        public IWorkspaceManager WorkspaceManager => Injector.GetInstance<IWorkspaceManager>();

        public async Task OnRequestAppCloseEvent(IFacade facade)
        {
            // A false result from the unsaved-changes dialog stops the close and leaves the app
            // running.
            if (!await UnsavedChangesHelper.ShowDialog(facade))
                return;

            // This must happen before closing, or ShellView.OnClosing would cancel the close and
            // run this command again.
            if ((Application.Current?.MainWindow is ShellView sv))
                sv.InShutDown = true;

            var x = new CloseApplicationCommand();
            x.CloseTheApp();
        }

        /// <summary>
        /// Coordinates of the top-left corner of the box spanning all monitors; they can be
        /// negative when a monitor sits left of or above the primary one.
        /// </summary>
        public Point VirtualScreenTopLeftCorner
        {
            get
            {
                return new Point()
                       {
                           X = SystemParameters.VirtualScreenLeft,
                           Y = SystemParameters.VirtualScreenTop,
                       };
            }
        }
    }
}
