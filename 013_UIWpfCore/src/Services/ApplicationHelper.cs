/*
 * Application-level operations for WPF: queued shutdown, lookup of open windows by type, and
 * stopping the calling thread's dispatcher.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Composition;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.UI;

namespace UI.WpfCore.Services;

/// <summary>
/// Helper functions for application.
/// </summary>
[Export(typeof(IApplicationHelper))]
public class ApplicationHelper : IApplicationHelper {
    /// <inheritdoc />
    public Task KillApplication() {
        // Queued on the injected dispatcher; shutdown is skipped when there is no application or
        // main window.
        return IoC.GetInstance<IDispatcher>().BeginInvoke(() => {
            if (global::System.Windows.Application.Current?.MainWindow == null) {
                return;
            }
            global::System.Windows.Application.Current?.Shutdown();
        });
    }

    public TWindowType FirstWindowOfType<TWindowType>() where TWindowType : class, IGarsaliaWindow {
        // Null when no Application exists or no open window implements the type.
        return global::System.Windows.Application.Current?.Windows
            .OfType<TWindowType>()
            .FirstOrDefault();
    }

    public void ShutdownCurrentThread() {
        Dispatcher.CurrentDispatcher.InvokeShutdown();
    }
}
