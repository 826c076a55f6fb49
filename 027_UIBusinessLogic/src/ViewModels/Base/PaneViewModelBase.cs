/*
 * Base for pane view models. It keeps the facade and asks it to refresh this view model when the
 * converter's display units or working frame change, or when an application option changes; each
 * of these happens only when its constructor flag is set. Culture changes are forwarded to
 * OnCultureChanged. The view is built lazily on the dispatcher from the view type mapped to this
 * runtime type, with this instance as its data context.
 */
using System;
using System.ComponentModel;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.BusinessLogic.Helpers;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Interfaces.UI;
using UI.Settings;
using IView = UI.Interfaces.UI.IView;

namespace UI.BusinessLogic.ViewModels.Base;

public abstract class PaneViewModelBase : RefreshableVmBase, IGarsaliaViewModel
{
    private static readonly IViewLookup _viewLookup;
    private IView _view;
    private readonly IDisposable _appOptionsChangedToken;
    private readonly IDisposable _cultureChangedToken;
    /// <summary>
    /// Runs once for all subclasses, so every pane shares one view lookup resolved from the
    /// container.
    /// </summary>
    static PaneViewModelBase()
    {
        _viewLookup = IoC.Current.Container.GetInstance<IViewLookup>();
    }

    protected PaneViewModelBase(IFacade facade, bool reactToUnitsChanged = false, bool reactToWorkingFrameChanged = false, bool reactToAppOptionsChanged = false)
    {
        this.Facade = facade;

        // Facade is already set, but when this returns none of the subscriptions below exist.
        // OnDispose copes, because removing an absent handler and disposing a null token do
        // nothing.
        if (Aggregator == null) return; //related to testing

        if (Facade != null)
        {
            var converter = Facade.Building.Converter;
            if (reactToUnitsChanged)
                converter.DisplayFormatter.PropertyChanged += DisplayFormatter_UnitsChanged;
            if (reactToWorkingFrameChanged)
                converter.OnWorkingFrameChanged += OnWorkingFrameChanged;
        }

        if (reactToAppOptionsChanged)
            _appOptionsChangedToken = Aggregator.GetEvent<ApplicationOptionChanged>()
                .Subscribe((_) => Facade?.RequestRefresh(this));

        if (!Globals.InUnitTest)
            _cultureChangedToken = Globals.CultureChangedEvent.Register(CultureEvents.RefreshIncludeMetric, _ => OnCultureChanged());
    }

    private IViewLookup ViewLookup => _viewLookup;

    private void DisplayFormatter_UnitsChanged(object sender, EventArgs e)
    {
        Facade.RequestRefresh(this);
    }

    private void OnWorkingFrameChanged(FrameToy newFrame, FrameToy oldState)
    {
        Facade.RequestRefresh(this);
    }
    /// <summary>
    /// Handlers are removed whether or not their flag was set, since removing one that was never
    /// added has no effect. The converter is read again here, so the handlers come off whichever
    /// converter the facade holds now. The base dispose runs last.
    /// </summary>
    protected override void OnDispose()
    {
        if (Facade != null)
        {
            var converter = Facade.Building.Converter;
            converter.DisplayFormatter.PropertyChanged -= DisplayFormatter_UnitsChanged;
            converter.OnWorkingFrameChanged -= OnWorkingFrameChanged;
        }
        _appOptionsChangedToken?.Dispose();
        _cultureChangedToken?.Dispose();
        base.OnDispose();
    }

    #region Public Properties

    // Lazy load the view
    public IView View
    {
        get
        {
            // Once set, by creation below or by SetView, the cached view is returned without
            // touching the dispatcher.
            if (_view != null)
                return _view;

            Dispatcher.Invoke(() =>
            {
                // Create view fresh from inside the dispatcher thread
                _view = (IView) Injector.GetInstance(ViewLookup.GetViewType(GetType()));
                // Set the view model referencing that view, note if there's a chicken/egg problem here with the wrong class
                // being the right ViewModel for the View that has been created, check the IoC dictionary.

                _view.DataContext = this;
            });
            return _view;
        }
    }

    public IFacade Facade { get; protected set; }

    #endregion

    public void SetView(IView view)
    {
        _view = view;
    }
}
