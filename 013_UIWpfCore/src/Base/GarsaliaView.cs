using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using GARSALIA.Logging;
using UI.BusinessLogic.Helpers;
using UI.Injection;
using UI.Interfaces.UI;
using UI.WpfCore.CoreLogic;
using UI.WpfCore.WindowSupport;
using VerticalAlignment = System.Windows.VerticalAlignment;

namespace UI.WpfCore.Base;

/// <summary>
/// Finds its view model by naming convention: the view type name plus "Model". For example,
/// SettingsView resolves SettingsViewModel from the container.
/// </summary>
public abstract class GarsaliaViewBase : UserControl
{
    protected GarsaliaViewBase()
    {
        var viewModelName = $"{GetType().Name}Model";
        HorizontalAlignment = HorizontalAlignment.Stretch;
        VerticalAlignment = VerticalAlignment.Stretch;
        HorizontalContentAlignment = HorizontalAlignment.Stretch;
        VerticalContentAlignment = VerticalAlignment.Stretch;
        // In the designer no lookup runs, so the container isn't needed there.
        if (DesignerProperties.GetIsInDesignMode(this))
        {
            return;
        }

        if (ReflectionHelper.ViewModelTypes.TryGetValue(viewModelName, out var type))
        {
            DataContext = IoC.Current.Container.GetInstance(type);

        }
        else if (!DesignerProperties.GetIsInDesignMode(this))
        {
            var message = $"Unable to get instance of viewmodel '{viewModelName}'.";
            var logger = LogItFactory.Instance.GetLogger(nameof(GarsaliaViewBase));
            logger.Error(message);
            LogReflectionFailure(logger);
            // Construction fails if no view model type matches the name, after the reflection
            // state has been logged.
            throw new InvalidOperationException(message);
        }
        if (DataContext is IViewStateAware vm)
        {
            Loaded += (s, e) => vm.Load(CoreLogic.VisualHelpers.FindAncestor<WindowSupport.GarsaliaWindow>(this));
            Unloaded += (s, e) =>
            {
                // Unloading while still under a RadPaneGroup leaves the view model loaded. Only a
                // view outside any pane group unloads it.
                if (CoreLogic.VisualHelpers.FindAncestor<Telerik.Windows.Controls.RadPaneGroup>(this) == null)
                {
                    vm.Unload();
                }
            };
        }
    }

    /// <summary>
    /// Logs the scanned assemblies and the known view and view model names so a failed lookup can
    /// be traced.
    /// </summary>
    private static void LogReflectionFailure(ILogIt logger)
    {
        logger.Error("----ASSEMBLIES");
        foreach (var assembly in ReflectionHelper.ProcessedAssemblies)
        {
            logger.Error(assembly);
        }
        logger.Error("----VIEWS");
        var views = ReflectionHelper.ViewTypes.Keys.ToList();
        logger.Error($"{string.Join("; ", views)}");
        logger.Error("----VIEWMODELS");
        var vms = ReflectionHelper.ViewModelTypes.Keys.ToList();
        logger.Error($"{string.Join("; ", vms)}");
    }
}
/// <summary>
/// Base class for <see cref="UserControl"/>'s, allows easy load an unload of context through the <see cref="IViewStateAware"/>
/// by inheriting from this class; the handlers for Loaded and Unloaded call the matching methods of <see cref="IViewStateAware"/>
/// and then <see cref="OnLoad"/>, <see cref="OnUnload"/>
/// </summary>
public abstract class GarsaliaView : UserControl
{
    /// <summary>
    /// Resolves no view model itself. Whatever DataContext is present at Loaded is used.
    /// </summary>
    protected GarsaliaView()
    {
        HorizontalAlignment = HorizontalAlignment.Stretch;
        VerticalAlignment = VerticalAlignment.Stretch;
        HorizontalContentAlignment = HorizontalAlignment.Stretch;
        VerticalContentAlignment = VerticalAlignment.Stretch;
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    /// <summary>
    ///     Private event handler for Load
    /// </summary>
    /// <param name="sender">Member that raised the event</param><param name="e">Additional event information</param>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Runs on every Loaded, so a view loaded twice calls Load twice. IViewStateAware runs
        // before the OnLoad override.
        if (DataContext is IViewStateAware context)
        {
            context.Load(CoreLogic.VisualHelpers.FindAncestor<WindowSupport.GarsaliaWindow>(this));
        }
        OnLoad();
    }

    protected virtual void OnLoad()
    { }


    protected virtual void OnUnload()
    { }

    /// <summary>
    ///     Private event handler for Unload
    /// </summary>
    /// <param name="sender">Member that raised the event</param><param name="routedEventArgs">Additional event information</param>
    private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
    {
        // Unlike GarsaliaViewBase, Unload always runs here, whatever the view's ancestors.
        if (DataContext is IViewStateAware context)
        {
            context.Unload();
        }
        OnUnload();
    }
}
