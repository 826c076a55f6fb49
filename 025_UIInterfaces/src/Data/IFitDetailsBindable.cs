/*
 * A bindable view of fit details for a facade. It holds error data, a no-errors label, a command
 * to open an error chart, a settings button, and flags that decide what the view shows.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using UI.Interfaces.Commands.Base;
using UI.Interfaces;
using GARSALIA.Core;

namespace UI.Interfaces.Data
{
    public interface IFitDetailsBindable
    {
        IFacade Facade { get; }

        IRefreshable Errors { get; }

        /// <summary>
        /// Write-only, so the view can report that the error chart dialog was closed.
        /// </summary>
        bool ClosedErrorChartDialog { set; }

        IDisplayProperty NoErrorsLabel { get; }

        ICommand OpenErrorChart { get; }

        IButtonValue ShowSettings { get; }

        bool IsEnabled { get; }

        bool HasErrors { get; }

        bool HasErrorNames { get; }

        bool ShowAxisLabels { get; }

        bool ShowErrorChart { get; }
    }
}
