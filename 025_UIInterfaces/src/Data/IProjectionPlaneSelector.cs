/*
 * A refreshable, disposable projection plane selector. Its data context is the measurement
 * manager, and it has commands to set the mode and handle a plane click, plus a HUD font size.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace UI.Interfaces.Data
{
    using Managers;
    using System;
    using System.Reactive;

    public interface IProjectionPlaneSelector : IRefreshable, IDisposable {

        IMeasurementManager DataContext { get; }

        ICommand SetMode { get; }

        ICommand OnProjectionPlaneClicked { get; }

        double HudFontSize { get; }
    }
}
