/*
 * Calls back whenever the selectable targets of a toy's live instrument change, and re-attaches to
 * each new live instrument as the instrument view model swaps it in. If the instrument's view
 * model is not an InstrumentToyViewModel, nothing is watched and an empty disposable is returned.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.Reactive.Linq;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

public static class InstrumentObservables
{
    public static IDisposable WhenTargetsChange(PlayToyWithInstrument toy, UI.Interfaces.Data.IFacade facade, Action onTargetsChanged)
    {
        var instrument = toy.GetData();
        var vm = instrument?.GetViewModel(facade);

        if (vm is not InstrumentToyViewModel instVM)
            return System.Reactive.Disposables.Disposable.Empty;

        return instVM.ObservePropertyChanged()
            .Where(v => v.EventArgs.PropertyName == nameof(InstrumentToyViewModel.LiveInstrumentVM))
            .Select(_ => instVM.LiveInstrumentVM)
            .StartWith(instVM.LiveInstrumentVM)
            .Select((liveInstVm, i) => liveInstVm?
                .ObservePropertyChanged()
                .Where(v => v.EventArgs.PropertyName == nameof(LiveInstrumentViewModel.SelectableTargetsViewModels)) ?? (i == 0 ? Observable.Empty<object>() : Observable.Return((object)null)))
            .Switch()
            .Subscribe(_ => onTargetsChanged());
    }
}
