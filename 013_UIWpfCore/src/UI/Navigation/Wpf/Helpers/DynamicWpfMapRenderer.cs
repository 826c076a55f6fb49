/*
 * Renders a property map into a grid on the UI dispatcher, keeping at most one rendered map per
 * renderer. Each call builds a new map from the view model and then either tears down the current
 * map, merges the new one into it, or replaces and renders it.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using UI.Navigation.ViewModels.Tree;
using UI.WpfCore.Base;

namespace UI.Navigation.Wpf.Helpers;

public class DynamicWpfMapRenderer
{
    private WpfMap _wpfMap;

    public async Task InitializePanel(Dispatcher dispatcher, Grid propertyPanelContent,
        PropertyMapViewModel viewModel)
    {
        await dispatcher.BeginInvoke(() =>
        {
            // A disposed view model leaves the current map untouched.
            if (viewModel.IsDisposed)
                return;

            // No items or no model means nothing to show, so the existing map is disconnected and
            // forgotten.
            if (!viewModel.HasItems || viewModel.Map == null)
            {
                _wpfMap?.Disconnect();
                _wpfMap = null;
                return;
            }

            var newMap = new WpfMap();
            newMap.Initialize(viewModel.Map);

            // The current map is reused only when its root already sits in this exact grid
            // (reference comparison); otherwise the new map replaces it.
            if (_wpfMap is not null && _wpfMap.Root.ExpanderGrid == propertyPanelContent)
            {
                _wpfMap.Merge(newMap);
                return;
            }

            _wpfMap?.Disconnect();
            _wpfMap = newMap;

            _wpfMap.Render(propertyPanelContent);
        });
    }
}
