/*
 * Base for user actions whose enabled state depends on the selection, on facade contents or on
 * application events. A derived class picks flags in Subscription. Whenever a non-null facade is
 * assigned, OnFacadeChanged drops the previous subscriptions and subscribes to the matching change
 * sources, each of which calls RaiseCanExecuteChangedOnUi. It then fills the inherited
 * _canExecutes list with the matching checks, all of which must pass for the action to be enabled.
 * Dispose ends the subscriptions once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public abstract class SubscribingUserAction : UserAction, ISubscribingUserAction, IDisposable
{
    private bool _disposed;
    /// <summary>
    /// Subscription handles for the current facade, disposed and cleared on each facade change and
    /// on Dispose so an old facade stops triggering re-evaluation.
    /// </summary>
    private readonly List<IDisposable> _tokens = [];

    protected SubscribingUserAction(IFacade facade) : base(facade)
    {
    }

    /// <summary>
    /// Values combine bitwise; for example, Selection | CadExistenceInFacade is 5, which subscribes
    /// to both sources and requires both checks to pass.
    /// </summary>
    [Flags]
    protected enum Subscriptions
    {
        None = 0,
        Selection = 1,
        InstrumentExistenceInFacade = 2,
        CadExistenceInFacade = 4,
        CloudExistenceInFacade = 8,
        PrimaryHudModelExists = 16,
        InstrumentConnectionStatusChanged = 32,
        MeshExistenceInFacade = 64
    }

    /// <summary>
    /// Defaults to None, which subscribes to nothing and adds no checks. It is first read while the
    /// UserAction constructor assigns the facade, before the derived constructor body runs.
    /// </summary>
    protected virtual Subscriptions Subscription { get; }

    protected virtual bool SelectionCanExecute()
    {
        return ContextToyViewModels.Any();
    }

    protected virtual bool InstrumentCanExecute()
    {
        return Facade.FacadeContentInfo.InstrumentsExistInFacade;
    }

    protected virtual bool CadCanExecute()
    {
        return Facade.FacadeContentInfo.CadExistsInFacade;
    }

    protected virtual bool CloudCanExecute()
    {
        return Facade.FacadeContentInfo.CloudsExistInFacade;
    }

    protected virtual bool MeshCanExecute()
    {
        return Facade.FacadeContentInfo.FullMeshExistInFacade;
    }

    protected bool PrimaryHudModelExists()
    {
        return Facade.InstManager.PrimaryHudModel is not null;
    }

    /// <summary>
    /// Builds one check per flag that has a condition. InstrumentConnectionStatusChanged adds none,
    /// so it only triggers re-evaluation of the other checks.
    /// </summary>
    protected virtual List<Func<bool>> GetCanExecutes()
    {
        List<Func<bool>> cannedExecutes = [];
        if (Subscription.HasFlag(Subscriptions.Selection))
        {
            cannedExecutes.Add(SelectionCanExecute);
        }
        if (Subscription.HasFlag(Subscriptions.InstrumentExistenceInFacade))
        {
            cannedExecutes.Add(InstrumentCanExecute);
        }
        if (Subscription.HasFlag(Subscriptions.CadExistenceInFacade))
        {
            cannedExecutes.Add(CadCanExecute);
        }
        if (Subscription.HasFlag(Subscriptions.CloudExistenceInFacade))
        {
            cannedExecutes.Add(CloudCanExecute);
        }
        if (Subscription.HasFlag(Subscriptions.MeshExistenceInFacade))
        {
            cannedExecutes.Add(MeshCanExecute);
        }
        // The HUD check is added under the same Aggregator condition as its subscription below.
        if (Subscription.HasFlag(Subscriptions.PrimaryHudModelExists) && Aggregator != null)
        {
            cannedExecutes.Add(PrimaryHudModelExists);
        }
        return cannedExecutes;
    }

    protected override void OnFacadeChanged()
    {
        // Clearing before resubscribing keeps exactly one subscription and one check per flag when
        // the facade is replaced.
        _tokens.ForEach(t => t.Dispose());
        _tokens.Clear();
        _canExecutes.Clear();

        if (Subscription.HasFlag(Subscriptions.Selection))
        {
            var t = Facade.SelectionManager.Events.Register(SelectionEvents.SelectionChanged, _ =>
            {
                // Might not have been executed on UI thread
                this.RaiseCanExecuteChangedOnUi();
            });

            _tokens.Add(t);
        }

        if (Subscription.HasFlag(Subscriptions.InstrumentExistenceInFacade))
        {
            // Receives every property change on the content info but reacts only to this property
            // name; the same pattern repeats for CAD, clouds and meshes.
            var instDisp = Facade
                .FacadeContentInfo
                .ObservePropertyChanged()
                .Where(args => args.EventArgs.PropertyName == nameof(Facade.FacadeContentInfo.InstrumentsExistInFacade))
                .Subscribe(args => {
                    // Might not have been executed on UI thread
                    this.RaiseCanExecuteChangedOnUi();
                });

            _tokens.Add(instDisp);
        }

        if (Subscription.HasFlag(Subscriptions.CadExistenceInFacade))
        {
            var cadDisp = Facade
                .FacadeContentInfo
                .ObservePropertyChanged()
                .Where(args => args.EventArgs.PropertyName == nameof(Facade.FacadeContentInfo.CadExistsInFacade))
                .Subscribe(args => {
                    // Might not have been executed on UI thread
                    this.RaiseCanExecuteChangedOnUi();
                });

            _tokens.Add(cadDisp);
        }

        if (Subscription.HasFlag(Subscriptions.CloudExistenceInFacade))
        {
            var cloudDisp = Facade
                .FacadeContentInfo
                .ObservePropertyChanged()
                .Where(args => args.EventArgs.PropertyName == nameof(Facade.FacadeContentInfo.CloudsExistInFacade))
                .Subscribe(args => {
                    // Might not have been executed on UI thread
                    this.RaiseCanExecuteChangedOnUi();
                });

            _tokens.Add(cloudDisp);
        }
        if (Subscription.HasFlag(Subscriptions.MeshExistenceInFacade))
        {
            var meshDisp = Facade
                .FacadeContentInfo
                .ObservePropertyChanged()
                .Where(args => args.EventArgs.PropertyName == nameof(Facade.FacadeContentInfo.FullMeshExistInFacade))
                .Subscribe(args => {
                    // Might not have been executed on UI thread
                    this.RaiseCanExecuteChangedOnUi();
                });

            _tokens.Add(meshDisp);
        }

        if (Subscription.HasFlag(Subscriptions.PrimaryHudModelExists) && Aggregator != null)
        {
            // A BecomeHudModel event makes the action re-evaluate whether a primary HUD model
            // exists.
            var token = Facade.EventAggregator.GetEvent<BecomeHudModel>()
                .Subscribe(_ => {
                    // Might not have been executed on UI thread
                    this.RaiseCanExecuteChangedOnUi();
                });
            _tokens.Add(token);
        }

        if(Subscription.HasFlag(Subscriptions.InstrumentConnectionStatusChanged))
        {
            // If no aggregator is registered the token is null and nothing is added to the
            // list.
            var token = Aggregator?.GetEvent<InstrumentConnectedEvent>().Subscribe(_ =>
            {
                // Might not have been executed on UI thread
                this.RaiseCanExecuteChangedOnUi();
            });
            if (token != null)
                _tokens.Add(token);
        }

        // Added last, so the list holds only checks for the current facade; subclasses can
        // override GetCanExecutes to add or drop checks.
        _canExecutes.AddRange(GetCanExecutes());
    }

    public void Dispose()
    {
        // Repeated calls return here, so OnDispose runs at most once.
        if (_disposed)
            return;

        _disposed = true;
        _tokens.ForEach(t => t.Dispose());
        _tokens.Clear();
        _canExecutes.Clear();
        OnDispose();
    }

    /// <summary>
    /// Hook for derived cleanup, called after subscriptions and checks are released.
    /// </summary>
    protected virtual void OnDispose()
    {
    }
}
