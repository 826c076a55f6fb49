using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Composition;
using UI.Injection;
using UI.Interfaces.UI;
using MenuItem=System.Windows.Controls.MenuItem;
using Key = UI.Interfaces.UI.Key;

namespace UI.WpfCore.Services;

/// <summary>
/// A custom context menu class that extends <see cref="ContextMenu"/> to provide alt-proofing.
/// </summary>
public class AltProofContextMenu : ContextMenu
{
    public AltProofContextMenu()
    {
        Style = Application.Current.TryFindResource(typeof(ContextMenu)) as Style;
    }

    /// <summary>
    /// Alt key presses never reach the base handler, so pressing Alt does not close the menu.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (e.SystemKey is not System.Windows.Input.Key.LeftAlt && e.SystemKey is not System.Windows.Input.Key.RightAlt)
        {
            base.OnKeyDown(e);
        }
    }
}

/// <summary>
/// Service for using context menu's in the UI layer
/// </summary>
[Export(typeof(IContextMenuService))]
public class ContextMenuService : IContextMenuService {
    /// <summary>
    /// One menu is built on first use and reused. Items added by later calls are appended to it and
    /// never removed.
    /// </summary>
    private ContextMenu _menu;
    private static readonly IDispatcher _dispatcher;

    static ContextMenuService() {
        _dispatcher = IoC.GetInstance<IDispatcher>();
    }

    /// <summary>
    /// Gets or sets a value indicating whether the context menu should be alt-proofed.
    /// </summary>
    public bool AltProof { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the mouse should be captured when the context menu is open.
    /// </summary>
    public bool CaptureMouse { get; set; }

    /// <inheritdoc />
    public async Task AddMenuItems(params (string titleKey, Action actionForItem)[] items) {
        // The menu is created and filled on the UI dispatcher because WPF controls belong to that
        // thread.
        await _dispatcher.BeginInvoke(() =>
        {
            _menu ??= AltProof ? new AltProofContextMenu() : new ContextMenu();
            foreach (var (titleKey, actionForItem) in items)
            {
                var contextMenuItem = new MenuItem {
                    Header = titleKey
                };
                contextMenuItem.Click += (s, e) => {
                    actionForItem();
                };
                _menu.Items.Add(contextMenuItem);
                MenuItemsCount++;
            }
        });
    }

    /// <inheritdoc />
    public int MenuItemsCount { get; private set; }

    /// <inheritdoc />
    public async Task Show(Action<Key> previewKeyUp = null) {
        if (_menu is null) {
            return;
        }

        using var allDone = new ManualResetEventSlim(false);
        // Each call to Show subscribes its handlers to the shared menu and removes them when the
        // menu closes.
        await _dispatcher.BeginInvoke(() =>
        {
            RoutedEventHandler opened = (s, e) =>
            {
                _menu.CaptureMouse();
            };
            KeyEventHandler keyUp = (s, e) => {
                previewKeyUp(KeyboardService.ConvertToKey(e.Key));
            };
            var captured = CaptureMouse;
            RoutedEventHandler closed = null;
            closed = (s, e) => {
                _menu.Opened -= opened;
                _menu.Closed -= closed;
                _menu.PreviewKeyUp -= keyUp;
                if (captured) {
                    _menu.ReleaseMouseCapture();
                }
                allDone.Set();
            };

            if (captured) {
                _menu.Opened += opened;
            }
            _menu.Closed += closed;

            if (previewKeyUp is { }) {
                _menu.PreviewKeyUp += keyUp;
            }

            _menu.IsOpen = true;
        });

        // Wait for the context menu to actually be shown or dismissed before returning so that callers can assume the menu won't be shown for them.
        await Task.Run(() => allDone.Wait());
    }
}
