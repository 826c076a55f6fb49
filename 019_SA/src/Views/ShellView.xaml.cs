/*
 * Implements the main application window. The container exports and shares it, builds it with an
 * event aggregator and injects its view model through a setter that only assigns DataContext. The
 * constructor sets a dark compact Windows 11 theme before building the XAML. It also initializes
 * the shared dispatcher helper and keeps the window topmost until it has loaded. Activation
 * changes are published as MainWindowActivatedEvent with true or false. A close request is
 * cancelled and passed to the view model's close command unless InShutDown has already been set,
 * which the view model does only after the unsaved-changes check passes.
 */
using System;
using System.ComponentModel;
using System.Composition;
using System.Windows;

using SA.ViewModel;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Managers;
using UI.WpfCore.Services;
using UI.WpfCore.WindowSupport;

using Prism.Events;

using Telerik.Windows.Controls;

using UI.Injection;

namespace SA.Views
{

    [Export(typeof(Window))]
    [Shared]
    public partial class ShellView : GarsaliaWindow
    {
        /// <summary>
        /// Stays false until ShellViewModel.OnRequestAppCloseEvent sets it, so every earlier close
        /// attempt is turned into a close request.
        /// </summary>
        public bool InShutDown { private get; set; }

        [Import]
        public ShellViewModel ViewModel
        {
            // The handlers below cast DataContext back to ShellViewModel, so they depend on this
            // having been injected.
            set { DataContext = value; }
        }

        // General MainWindow Singleton Constructor called by IoC
        [ImportingConstructor]
        public ShellView(IEventAggregator aggregator)
            : base("ShellView")
        {
            IColorThemeManager colorThemeManager = IoC.Current.Container.GetInstance<IColorThemeManager>();

            // Set up the Windows11 compact theme
            Windows11Theme windows11Theme = new Windows11Theme(Windows11Palette.ColorVariation.Dark);
            // The theme is set before InitializeComponent so that the controls created from XAML
            // pick it up.
            StyleManager.ApplicationTheme = windows11Theme;
            Windows11ThemeSizeHelper.Helper.IsInCompactMode = true; // Forces the compact style without resizing window to compact
            InitializeComponent();
            ShowInTaskbar = true;
            // Hands this window's UI-thread dispatcher to the shared dispatcher helper.
            GarsaliaDispatcher.Initialize(Dispatcher);
            // Starts in the PropertiesHidden visual state without a transition.
            VisualStateManager.GoToElementState(this, "PropertiesHidden", false);
            // Topmost is turned on here and off again on Loaded, so the window comes to the front
            // when first shown without staying above other windows.
            Topmost = true;
            // The Activated and Deactivated handlers use this field, so it is assigned before they
            // are attached.
            _aggregator = aggregator;
            this.Activated += MainWindow_Activated;
            this.Deactivated += MainWindow_Deactivated;
            Loaded += (s, e) => this.Topmost = false;
        }
        readonly IEventAggregator _aggregator;
        
        protected override void OnClosing(CancelEventArgs e)
        {
            if (!InShutDown)
            {
                // The command is async, so the real close comes later through CloseTheApp after
                // InShutDown has been set.
                e.Cancel = true; // cancel the current closing event
                ((ShellViewModel)DataContext).OnAppClose?.Execute(null); // request the app to shutdown
            }
            else
                base.OnClosing(e);
        }
        private void MainWindow_Activated(object sender, EventArgs e)
        {
            _aggregator.GetEvent<MainWindowActivatedEvent>().Publish(true);
        }

        private void MainWindow_Deactivated(object sender, EventArgs e)
        {
            _aggregator.GetEvent<MainWindowActivatedEvent>().Publish(false);
        }

        #region UI Event Handlers
        // Fired only one time... Needed to fix issue where the Panes are reordered
        private void Docking_OnLoaded(object sender, RoutedEventArgs e)
        {
            ((ShellViewModel)DataContext).WorkspaceManager.OnDockingLoaded(sender, true);
        }

        #endregion

        /// <summary>
        /// Only acts when the primary HUD model is an InstrumentToyViewModel; in that case any
        /// continuous probing on its live instrument is stopped whenever the window loses focus.
        /// </summary>
        private void ShellView_OnDeactivated(object sender, EventArgs e)
        {
            if (!(((ShellViewModel)DataContext).Facade.InstManager.PrimaryHudModel is UI.BusinessLogic.ViewModels.Toys.InstrumentToyViewModel dro))
                return;

            dro.LiveInstrumentVM?.LiveInstrument.StopContinuousProbing();
        }
    }
}
