/*
 * Code-behind that keeps PropertyPanelContent in sync with a PropertyMapViewModel. Each time the
 * DataContext becomes such a model, it swaps its model-changed subscription to that model and
 * fills the panel through WpfContainerMapRenderer, and every later model-changed event repeats
 * that fill. The token returned by Register is the only handle on the subscription, and unloading
 * disposes it.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using UI.Navigation.ViewModels.Tree;
using UI.Navigation.Wpf.Helpers;

namespace UI.Navigation.Wpf.Views.Tree;

public partial class SubMapView : UserControl {
    private PropertyMapViewModel _vm;
    private IDisposable _token;

    public SubMapView() {
        InitializeComponent();
        DataContextChanged += SubMapView_DataContextChanged;
    }

    private async void SubMapView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
        // Any other DataContext, including null, keeps the previous model and subscription.
        if (DataContext is not PropertyMapViewModel vm)
            return;
        _vm = vm;
        // Disposing first ensures events from the previous model no longer refresh the panel.
        _token?.Dispose();
        _token = _vm.EventManager.Register(PropertyPanelViewModelBase.Events.OnModelChanged,
            async _ => { await InitializePanel(); });
        await InitializePanel();
    }

    private async Task InitializePanel() {
        await WpfContainerMapRenderer.InitializePanel(Dispatcher, PropertyPanelContent, _vm);
    }

    private void SubMapView_OnUnloaded(object sender, RoutedEventArgs e) {
        _token?.Dispose();
        DataContextChanged -= SubMapView_DataContextChanged;
    }
}
