using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.Injection.Services.Interfaces;
using System.Reflection;
using System.Windows;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.WpfCore.WindowSupport;

namespace UI.WpfCore.Services
{
    /// <summary>
    /// Shared export, so a single instance holds the close callbacks for every non-modal window it
    /// opens.
    /// </summary>
    [Export(typeof(IGarsaliaDialogService))]
    [Shared]
    public class GarsaliaDialogService : GarsaliaLightVmBase, IGarsaliaDialogService
    {
        /// <summary>
        /// Keyed by window instance. An entry exists only when a close callback was given, and it
        /// is removed after that callback runs.
        /// </summary>
        private readonly Dictionary<object, Action> _finishers = new Dictionary<object, Action>();

        /// <summary>
        /// Maps simple class names to window types and is filled once by the static constructor.
        /// Two window classes with the same simple name make Add throw, which fails the type
        /// initializer.
        /// </summary>
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(GarsaliaDialogService));

        /// <summary>
        /// Searches the loaded assemblies for window types and registers them by type name.
        ///
        /// Since view names will all also follow a naming convention, hence this enabled automatic
        /// resolution of views for view models.
        /// </summary>
        static GarsaliaDialogService()
        {
            var windowType = typeof(GarsaliaWindow);
            // Only assemblies already loaded when this class is first used, and whose names start
            // with these prefixes, are scanned. Windows in assemblies loaded later are never
            // found.
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith("UI.") || a.FullName.StartsWith("Inspire")))
            {
                foreach (var t in a.GetTypes())
                {
                    if (windowType.IsAssignableFrom(t))
                    {
                        _types.Add(t.Name, t);
                    }
                }
            }
        }

        /// <summary>
        /// The main window serves as default owner only while it is visible, because WPF rejects an
        /// owner that has not been shown.
        /// </summary>
        private Window DefaultOwner => Application.Current?.MainWindow?.IsVisible == true ? Application.Current?.MainWindow : null;

        /// <summary>
        /// Gets the associated view for the view model.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <returns>The matching view type.</returns>
        private GarsaliaWindow GetView(IDriveDialog viewModel)
        {
            // An override name takes precedence, and the naming convention is not tried as a
            // fallback when the override fails.
            if (viewModel.MatchingViewOverride != null)
            {
                var overrideView = viewModel.MatchingViewOverride;
                Type viewType = null;
                if (_types.ContainsKey(overrideView))
                {
                    viewType = _types[overrideView];
                }

                if (overrideView != null)
                {
                    if (Injector.GetInstance(viewType) is GarsaliaWindow window)
                    {
                        return window;
                    }
                }
            }
            else
            {
                // Convention: a view model named "FooViewModel" maps to the window "FooView"; only
                // the trailing "Model" is stripped.
                var vmtype = viewModel.GetType().Name;
                var endsWith = "Model";
                //This checks if the type name for the view model ends in Model and then removes that from the name
                if (vmtype.EndsWith(endsWith))
                {
                    //This used the type string to get a type to create from the assembly and instantiates the type with the DI Container
                    var viewTypeName = vmtype.Substring(0, vmtype.LastIndexOf(endsWith, StringComparison.Ordinal));
                    Type viewType = null;
                    if (_types.ContainsKey(viewTypeName))
                    {
                        viewType = _types[viewTypeName];
                    }

                    // cannot get the view instance in UnitTests
                    if (!Globals.InUnitTest)
                    {
                        if (Injector.GetInstance(viewType) is GarsaliaWindow window)
                        {
                            return window;
                        }
                    }
                }
            }

            // Reached whenever no window instance was produced, so callers never receive null from
            // this method.
            throw new InvalidOperationException("Could not find view for " + viewModel.GetType().Name);
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="useDefaultOwner">If true, use the default owner if the owner is null.</param>
        /// <exception cref="System.InvalidOperationException">ViewModel is null! Cannot show dialog!</exception>
        public async Task ShowDialog(IDriveDialog viewModel, IGarsaliaWindow owner = null, bool useDefaultOwner = true)
        {
            if (viewModel == null)
            {
                throw new InvalidOperationException("ViewModel is null! Cannot show dialog!");
            }

            // All window creation and display is queued onto the dispatcher thread, where WPF
            // windows must live.
            await Dispatcher.BeginInvoke(new Action(() =>
            {
                var view = GetView(viewModel);   // This will throw if type not found
                if (view == null)
                {
                    logger.Error("Could not find view for type:" + viewModel.GetType().Name);
                    return;
                }

                view.DataContext = viewModel;
                view.ForwardHotkeys = false;

                // An owner the window already set is kept. A passed owner that is not a WPF Window
                // counts as no owner.
                if (view.Owner == null)
                {
                    view.Owner = owner as Window ?? (useDefaultOwner ? DefaultOwner : null);
                }

                // prevent uninitialized behavior when owner is not set.
                if (view.Owner == null && view.WindowStartupLocation == WindowStartupLocation.CenterOwner)
                {
                    view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }

                view.ShowDialog();
                // ShowDialog returns only after the window closes. No Closed handler is attached
                // for modal windows, so the cleanup is called directly here.
                DialogOnClosed(view, null);
            }));
        }

        /// <summary>
        /// Shows the specified view model as a non-modal window.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="onClose">Action to be performed when Window is closed</param>
        /// <param name="owner">The owner.</param>
        /// <param name="useDefaultOwner">If true, use the default owner if the owner is null.</param>
        /// <exception cref="System.InvalidOperationException">ViewModel is null! Cannot show dialog!</exception>
        public void Show(IDriveDialog viewModel, Action onClose = null, IGarsaliaWindow owner = null, bool useDefaultOwner = true)
        {
            if (viewModel == null)
            {
                throw new InvalidOperationException("ViewModel is null! Cannot show dialog!");
            }

            // The file save dialog sometimes wouldn't show without this, though many dialogs work okay.
            // This sometimes gives a premature CommandManager.InvalidateRequerySuggested, though that should be innocuous.
             Dispatcher.BeginInvoke(new Action(() =>
            {
                var view = GetView(viewModel);   // This will throw if type not found
                if (view == null)
                {
                    logger.Error("Could not find view for type:" + viewModel.GetType().Name);
                    return;
                }

                view.DataContext = viewModel;

                //if the owner is not yet set, we do a late binding
                if (view.Owner == null)
                {
                    view.Owner = owner as Window ?? (useDefaultOwner ? DefaultOwner : null);
                }

                // prevent uninitialized behavior when owner is not set.
                if (view.Owner == null && view.WindowStartupLocation == WindowStartupLocation.CenterOwner)
                {
                    view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }

                if (onClose != null)
                {
                    // Registered before Show so the callback is present when Closed fires. Add
                    // throws if this window instance is already registered.
                    _finishers.Add(view, onClose);
                }

                view.Closed += DialogOnClosed;
                view.Show();
            }));
        }

        /// <summary>
        /// Automatically called via the Closed event handler
        /// </summary>
        /// <param name="sender">The window that has been closed</param>
        /// <param name="eventArgs">Not used</param>
        private void DialogOnClosed(object sender, EventArgs eventArgs)
        {
            try
            {
                var window = (Window)sender;

                window.Closed -= DialogOnClosed;

                // The callback runs before its entry is removed. If the callback throws, the entry
                // stays and the error is only logged.
                if (_finishers.ContainsKey(window))
                {
                    _finishers[window]();
                    _finishers.Remove(window);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Unable to tidy up window close", ex);
            }
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <typeparam name="TVmType">The type of the view model to show.</typeparam>
        /// <param name="owner">The owner to show for.</param>
        /// <param name="useDefaultOwner">If true, use the default owner if the owner is null.</param>
        /// <exception cref="System.InvalidOperationException">ViewModel is null! Cannot show dialog!</exception>
        public async Task ShowDialog<TVmType>(IGarsaliaWindow owner = null, bool useDefaultOwner = true) where TVmType : class, IDriveDialog
        {
            // The view model comes from the container, then follows the same path as the instance
            // overload.
            var instance = (IDriveDialog)IoC.GetInstance<TVmType>();
            await ShowDialog(instance, owner, useDefaultOwner);
        }

        /// <summary>
        /// Shows the specified view model as a non-modal window.
        /// </summary>
        /// <typeparam name="TVmType">The type of the view model to show.</typeparam>
        /// <param name="onClose">Action to be performed when Window is closed</param>
        /// <param name="owner">The owner to show for.</param>
        /// <param name="useDefaultOwner">If true, use the default owner if the owner is null.</param>
        /// <exception cref="System.InvalidOperationException">ViewModel is null! Cannot show dialog!</exception>
        public void Show<TVmType>(Action onClose = null, IGarsaliaWindow owner = null, bool useDefaultOwner = true) where TVmType : class, IDriveDialog
        {
            var instance = (IDriveDialog)IoC.GetInstance<TVmType>();
            Show(instance, onClose, owner, useDefaultOwner);
        }
    }
}
