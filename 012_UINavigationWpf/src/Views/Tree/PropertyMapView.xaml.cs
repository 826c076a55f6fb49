/*
 * Renders a PropertyMapViewModel's map into PropertyPanelContent through a DynamicWpfMapRenderer,
 * redrawing when the DataContext is set and whenever the view model raises its Loaded event.
 */
#nullable enable
using System;
using System.Composition;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using UI.Interfaces.UI;
using UI.Navigation.ViewModels.Tree;
using UI.Navigation.Wpf.Helpers;
using UI.WpfCore.Views;

namespace UI.Navigation.Wpf.Views.Tree;

/// <summary>
/// Interaction logic for PropertyMapView.xaml
/// </summary>
[Export]
public partial class PropertyMapView : DockableViewBase, IView, IDisposable
{

    /// <summary>
    /// Default Constructor
    /// </summary>
    public PropertyMapView()
    {
        InitializeComponent();
        _mapRenderer = new DynamicWpfMapRenderer();
        // Subscribing in the constructor means the first DataContext assignment already triggers a
        // render.
        DataContextChanged += this.OnDataContextChanged;
    }

    private PropertyMapViewModel? _vm;
    /// <summary>
    /// Holds the Loaded-event registration for the current view model, so it can be released on
    /// change or disposal.
    /// </summary>
    private IDisposable? _token;
    private readonly DynamicWpfMapRenderer _mapRenderer;

    object IView.DataContext
    {
        get => base.DataContext;
        set => base.DataContext = value;
    }

    private async void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {

        _vm = DataContext as PropertyMapViewModel;
        // Releases the previous view model's registration first, so its Loaded events stop
        // triggering redraws here.
        _token?.Dispose();
        if (_vm == null)
            return;

        this._token = _vm.EventManager.Register(PropertyPanelViewModelBase.Events.Loaded, async (@event) =>
        {
            await InitializePanel();
        });
        // Renders once now as well as on each later Loaded event.
        await InitializePanel();
    }

    private async Task InitializePanel()
    {
        await _mapRenderer.InitializePanel(Dispatcher, PropertyPanelContent!, _vm);
    }
    /// <inheritdoc/>
    public new void Dispose()
    {
        _token?.Dispose();
    }
    /// <inheritdoc/>
    ~PropertyMapView()
    {
        // The finalizer releases the Loaded registration too.
        Dispose();
    }
}
