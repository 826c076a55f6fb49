/*
 * Presents a list of colorizers as one IColorizer. Stop value changes from any of them are merged
 * into one stream that calls the given callback with this instance. Color changes are merged the
 * same way to raise ColorChanged. ProcessorRefresh recomputes the shared stops, and StopsChanged
 * fires only when they differ from the cached ones. Dispose ends both subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using GARSALIA.Core;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables;

public class MultiColorizer : IColorizer, IRefreshable
{
    private readonly List<IColorizer> _colorizers;

    public MultiColorizer(List<IColorizer> colorizers, Action<MultiColorizer> onStopValueChanged)
    {
        _colorizers = colorizers;
        _stopValueChangedSubscription = _colorizers.Select(c=>c.ObserveStopValueChanges()).Merge()
                                                   .Subscribe(_ => { onStopValueChanged(this); });
        _stopColorChangedSubscription = _colorizers.Select(c=>c.ObserveStopColorChanges()).Merge()
                                                   .Subscribe(_ => { OnColorChanged(); });
    }

    public IHaveColorStops GetStops()
    {
        // First() throws InvalidOperationException on an empty list, so at least one colorizer is
        // required.
        var firstColorStopSet = _colorizers.First().GetStops();

        // Every other colorizer's stops are compared with the first by Equals, and one mismatch
        // makes the result null. With a single colorizer, Skip(1) is empty, All returns true, and
        // the first set is returned.
        var allAreSame = _colorizers
                         .Skip(1)
                         .Select(c => c.GetStops())
                         .All(c => c.Equals(firstColorStopSet));

        return allAreSame ? firstColorStopSet : null;
    }

    private IHaveColorStops _stops;
    private readonly IDisposable _stopValueChangedSubscription;
    private readonly IDisposable _stopColorChangedSubscription;

    private IHaveColorStops Stops
    {
        get => _stops;
        set
        {
            // Equals(object, object) handles null, so going from null to null raises no
            // StopsChanged.
            if (Equals(value, _stops)) return;
            _stops = value;
            OnStopsChanged();
        }
    }

    public void ProcessorRefresh()
    {
        Stops = GetStops();
    }


    public event EventHandler ColorChanged;

    private void OnColorChanged()
    {
        ColorChanged?.Invoke(this, EventArgs.Empty);
    }

    public event EventHandler StopsChanged;

    private void OnStopsChanged()
    {
        StopsChanged?.Invoke(this, EventArgs.Empty);
    }

    public void Dispose()
    {
        _stopValueChangedSubscription.Dispose();
        _stopColorChangedSubscription.Dispose();
    }
}
