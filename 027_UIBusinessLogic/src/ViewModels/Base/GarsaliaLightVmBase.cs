using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CommonServiceLocator;
using Prism.Events;
using UI.Injection;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Base;

/// <summary>
/// The base class for most View Model classes that are bindable in WPF views.
/// Implements the <see cref="INotifyPropertyChanged"/> interface for use with XAML
/// bindings.
/// </summary>
public abstract class GarsaliaLightVmBase : INotifyPropertyChanged, IDisposable
{
    /// <summary>
    /// Resolved once on first use and then shared by every view model in the process.
    /// </summary>
    private static IEventAggregator _aggregator;
    private static IDispatcher _dispatcher;
    private static IAppProjectNotify _notifier;

    /// <summary>
    /// Subscription tokens held per view model (weakly keyed), listed by the developer options'
    /// subscribed-tokens check.
    /// </summary>
    private static readonly GARSALIA.Core.GarsaliaThreadSafeDictionary<WeakReference<GarsaliaLightVmBase>, GARSALIA.Core.GarsaliaThreadSafeList<IDisposable>> _tokens = new();
    
    #region Properties.Protected
    protected bool _noPropChangedEvents;
    protected bool _disposed;
    protected static IEventAggregator Aggregator => _aggregator ?? (_aggregator = Injector.GetInstance<IEventAggregator>());
    protected static IDispatcher Dispatcher => _dispatcher ?? (_dispatcher = Injector.GetInstance<IDispatcher>());
    protected static IAppProjectNotify Notifier => _notifier ?? (_notifier = Injector.GetInstance<IAppProjectNotify>());

    #endregion

    #region INotifyPropertyChanged Implementation

    /// <summary>
    /// Delegate used for informing users that property of the class has been changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Names come from the calling member, so a setter can call this with no argument.
    /// </summary>
    public void RaisePropertyChanged([CallerMemberName] string name = null)
    {
        // After dispose starts this flag is set, so late setters on a closing screen notify
        // nobody.
        if (!_noPropChangedEvents)
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    /// <summary>
    /// Queues the notification on the dispatcher and returns without waiting for it to run.
    /// </summary>
    public void RaisePropertyChangedOnUiThread([CallerMemberName] string name = null) => Dispatcher.BeginInvoke(() => RaisePropertyChanged(name));

    #endregion

    public static IServiceLocator Injector => IoC.Current.Container;

    /// <summary>
    /// A second call does nothing, because the flag is set before OnDispose runs.
    /// </summary>
    public void Dispose()
    {
        if (!_disposed)
            Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        // Notifications are silenced first so that OnDispose cleanup in subclasses raises no
        // bindings.
        _noPropChangedEvents = true;
        if (!_disposed && disposing)
        {
            _disposed = true;
            OnDispose();
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
    }

    protected virtual void OnDispose() { }

    /// <summary>
    /// Never calls OnDispose, since Dispose(false) skips it; subclass cleanup runs only on an
    /// explicit Dispose.
    /// </summary>
    ~GarsaliaLightVmBase()
    {
        // Do not re-create Dispose clean-up code here.
        // Calling Dispose(false) is optimal in terms of
        // readability and maintainability.
        if (_disposed)
        { return; }

        _noPropChangedEvents = true;

        _disposed = true;
        Dispose(false);
    }
}
