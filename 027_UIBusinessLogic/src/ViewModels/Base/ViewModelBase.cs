/*
 * Base view model that binds to a facade and asks it to refresh this view model when the
 * converter's working frame or display units change, or when application options change. Assigning
 * the Facade property moves the converter handlers from the old facade to the new one. The
 * constructor can also follow newly generated facades. A weak reference holds the window given to
 * Load, and OnDispose releases every subscription it made.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using Prism.Events;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Base;

    /// <summary>
    /// A default ViewModel for reference objects.
    /// </summary>
    public abstract class ViewModelBase : RefreshableVmBase, IViewStateAware
    {
        protected ViewModelBase(bool reactToUnitChangeEvent = true, bool reactToWorkingFrameChangeEvent = true, bool reactToApplicationOptionsChangeEvent = true, bool manageFacade = true, IFacade? facade = null)
        {
            // These flags must be stored before Facade is assigned below, because the setter's
            // subscription step reads them; otherwise both would still be false and no converter
            // handler would attach.
            _reactToUnitChangeEvent = reactToUnitChangeEvent;
            _reactToWorkingFrameChangeEvent = reactToWorkingFrameChangeEvent;

            if (manageFacade)
            {
                // Each generated facade goes through the Facade setter, so handlers move from the
                // old converter to the new one; the token is kept so OnDispose can end this
                // registration.
                _didGenerateFacadeEventToken = Notifier.RegisterAppEvent(AppProjectEvent.DidGenerateFacade,
                    async newFacade =>
                    {
                        Facade = newFacade;
                    });
            }

            // A facade passed in takes priority over the one resolved from the injector.
            if (facade != null)
            {
                Facade = facade;
            }
            else
            {
                Facade = ActiveFacade!;
            }

            if (reactToApplicationOptionsChangeEvent)
            {
                // Facade is null-checked here because the facade can still be null when an option
                // changes.
                _optionsToken = Aggregator.GetEvent<ApplicationOptionChanged>()
                    .Subscribe(_ =>
                    {
                        Facade?.RequestRefresh(this);
                    });
            }

            _cultureChangedToken = Globals.CultureChangedEvent.Register(CultureEvents.DidLanguageChange, _ => OnCultureChanged());
        }

        private void OnWorkingFrameChanged(FrameToy o, FrameToy n)
        {
            Facade!.RequestRefresh(this);
        }

        private void DisplayFormatter_UnitsChanged(object sender, EventArgs e)
        {
            Facade!.RequestRefresh(this);
        }

        private IFacade? _facade;

        [Display(AutoGenerateField = false)]
        public IFacade? Facade
        {
            get => _facade;
            set
            {
                // Assigning the same instance returns early, so no handler is removed and re-added
                // and no change notification is raised.
                if (_facade == value)
                {
                    return;
                }

                // OnFacadeWillChange runs while the property still returns the old facade, so it
                // detaches from the old converter; OnFacadeDidChange then sees the new one.
                OnFacadeWillChange();
                _facade = value;
                RaisePropertyChanged();
                OnFacadeDidChange();
            }
        }

        /// <summary>
        /// Overrides that skip the base call leave handlers attached to the old converter.
        /// </summary>
        protected virtual void OnFacadeWillChange()
        {
            // Unsubscribe from the old Facade before setting the new one
            if (Facade != null)
            {
                UnsubscribeFromFacadeEvents();
            }
        }

        protected virtual void OnFacadeDidChange()
        {
            // Subscribe to the new Facade as needed
            if (Facade != null)
            {
                SubscribeToFacadeEvents();
            }
        }

        private void SubscribeToFacadeEvents()
        {
            // The same two flags gate subscribing and unsubscribing, so each handler added here is
            // the one removed later.
            var converter = Facade!.Building.Converter;
            if (_reactToWorkingFrameChangeEvent)
            {
                converter.OnWorkingFrameChanged += OnWorkingFrameChanged;
            }
            if (_reactToUnitChangeEvent)
            {
                converter.DisplayFormatter.PropertyChanged += DisplayFormatter_UnitsChanged;
            }
        }

        private void UnsubscribeFromFacadeEvents()
        {
            var converter = Facade!.Building.Converter;
            if (_reactToUnitChangeEvent)
            {
                converter.DisplayFormatter.PropertyChanged -= DisplayFormatter_UnitsChanged;
            }
            if (_reactToWorkingFrameChangeEvent)
            {
                converter.OnWorkingFrameChanged -= OnWorkingFrameChanged;
            }
        }

        /// <summary>
        /// Resolved from the injector on every access rather than cached.
        /// </summary>
        public static IFacade? ActiveFacade => Injector.GetInstance<IFacade>();

        /// <summary>
        /// Handlers on the facade's converter are removed while Facade still refers to it, before
        /// base cleanup runs.
        /// </summary>
        protected override void OnDispose()
        {
            _didGenerateFacadeEventToken?.Dispose();
            _cultureChangedToken?.Dispose();

            if (Facade != null)
            {
                UnsubscribeFromFacadeEvents();
            }

            _optionsToken?.Dispose();

            base.OnDispose();
        }

        protected IGarsaliaWindow? GetWindow
        {
            get
            {

                IGarsaliaWindow? window = null;
                // Returns null when Load was never called or the window has been collected; the
                // weak reference keeps this view model from holding the window alive.
                _window?.TryGetTarget(out window);

                return window;
            }
        }

        public virtual void Load(IGarsaliaWindow? window = default)
        {
            // Each call replaces the earlier reference.
            _window = new(window!);
        }

        public virtual void Unload()
        {

        }

        private readonly bool _reactToUnitChangeEvent;
        private readonly bool _reactToWorkingFrameChangeEvent;
        protected WeakReference<IGarsaliaWindow>? _window;
        private readonly IDisposable? _optionsToken;
        private readonly IDisposable? _didGenerateFacadeEventToken;
        private readonly IDisposable? _cultureChangedToken;
    }
