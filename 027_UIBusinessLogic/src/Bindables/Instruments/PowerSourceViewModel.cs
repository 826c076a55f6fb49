/*
 * Keeps one wrapper per power object of an instrument's current power source. The source is
 * fetched through the delegate at each use. Every refresh clears the collection and builds new
 * wrappers, so no wrapper outlives a refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Instruments;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Settings;

namespace UI.BusinessLogic.Bindables.Instruments;

public class PowerSourceViewModel : RefreshableVmBase
{
    private readonly IFacade _facade;

    private readonly Func<PowerSource?> _getPowerSource;
    private readonly LiveInstrumentViewModel _liveInstrumentVm;

    /// <param name="getPowerSource">Should always return the current value from the Instrument</param>
    public PowerSourceViewModel(IFacade facade, Func<PowerSource?> getPowerSource,
        LiveInstrumentViewModel liveInstrumentVm)
    {
        _facade = facade;
        _getPowerSource = getPowerSource;
        _liveInstrumentVm = liveInstrumentVm;
        // Fills the collection at construction rather than waiting for the first refresh.
        UpdatePowerObjects();
    }

    private PowerSource? PowerSource => _getPowerSource();

    [Refreshable]
    public SafeObservableCollection<PowerObjectWrapper> PowerObjects { get; } = new()
    {
        NeverOnUiThread = false
    };

    private void UpdatePowerObjects()
    {
        PowerObjects.Clear();
        // Each wrapper gets a delegate for the instrument name, so it reads the name current at
        // each access.
        PowerObjects.AddRange(
            PowerSource?.PowerObjects.Select(p =>
                new PowerObjectWrapper(_facade, p, () => _liveInstrumentVm.InstToyVM.Name)));
    }

    /// <summary>
    /// True only with a source whose objects are all non-null; a source with no objects also counts
    /// as visible, and no source at all counts as hidden.
    /// </summary>
    public bool IsVisible => PowerSource?.PowerObjects.All(po => po != null) == true;

    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        RaisePropertyChanged(nameof(IsVisible));
        UpdatePowerObjects();
    }
}
