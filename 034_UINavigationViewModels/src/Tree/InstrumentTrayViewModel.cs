/*
 * Exposes the instrument manager's list of connected instruments to a tray pane. It tells bindings
 * to re-read that list when a project is generated, when an instrument is removed from display, or
 * when one connects. The constructor takes three subscriptions, and OnDispose disposes all three
 * tokens, so the pane stops reacting once it is disposed. Removing an instrument from display also
 * closes the tray.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.Navigation.ViewModels.Tree;

[Export]
public class InstrumentTrayViewModel : PaneViewModelBase
{
    private readonly IDisposable _didGenerateFacadeEventToken;
    private readonly IDisposable _removeFromInstrumentsDisplayEventToken;
    private readonly IDisposable _instrumentConnectedEventToken;
    private bool _instrumentTrayOpen;

    /// <summary>
    /// Read through the facade on every get, so it is null when there is no facade. The handlers
    /// only raise change notices for it and never keep a copy.
    /// </summary>
    public List<IInstrumentToyViewModel>? ConnectedInstruments => Facade?.InstManager.ConnectedInstruments;

    public bool InstrumentTrayOpen
    {
        get => _instrumentTrayOpen;
        set
        {
            // Skipping unchanged values means repeated closes from the removal handler raise no
            // extra notices.
            if (value == _instrumentTrayOpen)
            {
                return;
            }

            _instrumentTrayOpen = value;
            RaisePropertyChanged(nameof(InstrumentTrayOpen));
        }
    }

    public InstrumentTrayViewModel(IFacade facade)
    : base(facade, false, false, false)
    {
        _didGenerateFacadeEventToken = Notifier.RegisterAppEvent(AppProjectEvent.DidGenerateProject, async _ => { RaisePropertyChanged(nameof(ConnectedInstruments)); });
        _removeFromInstrumentsDisplayEventToken
            = Aggregator.GetEvent<RemoveFromInstrumentsDisplayEvent>().Subscribe(i =>
                                                                                 {
                                                                                     RaisePropertyChanged(nameof(ConnectedInstruments));
                                                                                     InstrumentTrayOpen = false;
                                                                                 });
        _instrumentConnectedEventToken = Aggregator.GetEvent<InstrumentConnectedEvent>().Subscribe(i =>
                                                                                                   {
                                                                                                       // Disconnect notices are ignored; only a connection
                                                                                                       // refreshes the list.
                                                                                                       if (i.Connected)
                                                                                                       {
                                                                                                           RaisePropertyChanged(nameof(ConnectedInstruments));
                                                                                                       }
                                                                                                   });
    }

    protected override void OnDispose()
    {
        // Each token unsubscribes its handler, and base.OnDispose runs only after this pane's own
        // subscriptions are released.
        _didGenerateFacadeEventToken.Dispose();
        _removeFromInstrumentsDisplayEventToken.Dispose();
        _instrumentConnectedEventToken.Dispose();
        base.OnDispose();
    }
}
