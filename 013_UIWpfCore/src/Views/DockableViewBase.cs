/*
 * Base for dockable user controls that keep their cursor up to date. On first load it subscribes
 * to key up and key down, main-window activation and override-prompt changes, and each of these
 * re-evaluates the cursor. On unload it disposes the subscriptions and resets the load flag, so
 * the next load subscribes again. Subclasses can override UpdateCursor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Prism.Events;
using UI.BusinessLogic;
using UI.Injection;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;

namespace UI.WpfCore.Views;

public abstract class DockableViewBase : UserControl
{
    protected DockableViewBase ()
    {
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    protected ICursorManager CursorManager
    {
        // Taken from the container on first use and cached.
        get => _cursorManager ??= IoC.Current.Container.GetInstance<ICursorManager>();
    }

    private void OnLoaded (object sender, RoutedEventArgs e)
    {
        // Loaded can fire more than once while the view stays loaded; the flag prevents duplicate
        // subscriptions until unload resets it.
        if (_hasBeenLoaded)
        {
            return;
        }

        _hasBeenLoaded = true;

        // Subscribe to events
        IEventAggregator eventAggregator = IoC.Current.Container.GetInstance<IEventAggregator>();

        // UIThread runs the handler on the UI thread, and true keeps a strong reference to it.
        // That is why the tokens are disposed on unload.
        SubscriptionToken token = eventAggregator.GetEvent<PreviewKeyUp>().Subscribe(_ => { UpdateCursor(); }, ThreadOption.UIThread, true);
        _tokens.Add(token);

        token = eventAggregator.GetEvent<PreviewKeyDown>().Subscribe(_ => { UpdateCursor(); }, ThreadOption.UIThread, true);
        _tokens.Add(token);

        token = eventAggregator.GetEvent<MainWindowActivatedEvent>().Subscribe(_ => { UpdateCursor(); }, ThreadOption.UIThread, true);
        _tokens.Add(token);

        // OverridePromptChanged to check status of cursor when UP is overridden
        token = eventAggregator.GetEvent<OverridePromptChanged>().Subscribe(_ => { UpdateCursor(); });
        _tokens.Add(token);

        // Initialize cursor
        UpdateCursor();
    }

    private void OnUnloaded (object sender, RoutedEventArgs e)
    {
        _tokens.ForEach(t => { t.Dispose(); });
        _tokens.Clear();

        _hasBeenLoaded = false;
    }

    /// <summary>
    ///     Decide what Cursor needs to be shown appropriately.
    /// </summary>
    public virtual void UpdateCursor ()
    {
        // BeginInvoke queues the cursor change on this control's dispatcher, so a call from any
        // thread only schedules it.
        Dispatcher?.BeginInvoke(() => { Cursor = (Cursor)CursorManager.GetCursor(SaCursors.DefaultCursor); });
    }

    #region Member Veriables

    private readonly List<IDisposable> _tokens = new();
    private bool _hasBeenLoaded;
    private ICursorManager _cursorManager;

    #endregion
}
