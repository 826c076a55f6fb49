/*
 * Keeps a set of datum wrappers, one for each datum that DatumWrapperObject.WrapIfHasLabel
 * accepts. Callers add, refresh or remove single datums, or merge a whole sequence.
 * Property-changed notifications are raised only when the set's membership actually changes.
 */
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology.GDT;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.BusinessLogic.Bindables.Components;

// Handles the updating of DatumWrappers for GDTs
public class WrappedDatumsMediator : GarsaliaLightVmBase, IWrappedDatumsMediator
{
    private HashSet<IDatumWrapperObject> _availableDatumsForGDT = [];

    [UsedImplicitly]
    public WrappedDatumsMediator(IEnumerable<ICanBeDatum> datums)
    {
        UpdateAvailableDatums(datums);
    }

    public HashSet<IDatumWrapperObject> AvailableDatumsForGDT
    {
        // Recreates an empty set if the field was ever nulled.
        get => _availableDatumsForGDT ??= [];
    }

    public void AddOrSetAvailableDatum(ICanBeDatum datum)
    {
        // Matching compares DatumToy by reference, because `==` on an interface type is reference
        // equality.
        var existing = AvailableDatumsForGDT.FirstOrDefault(wrapper => wrapper.DatumToy == datum);
        if(existing != null)
        {
            // A datum that is already wrapped is refreshed in place, with no notification, so no
            // duplicate wrapper is added.
            existing.ProcessorRefresh();
            return;
        }

        var newDatumWrapper = DatumWrapperObject.WrapIfHasLabel(datum);
        if(newDatumWrapper == null)
            return;

        _availableDatumsForGDT.Add(newDatumWrapper);
        RaisePropertyChanged(nameof(AvailableDatumsForGDT));
    }

    public void RemoveAvailableDatum(ICanBeDatum datum)
    {
        var existing = AvailableDatumsForGDT.FirstOrDefault(wrapper => wrapper?.DatumToy == datum);
        // If nothing matches, `existing` is null, Remove returns false and no notification is
        // sent.
        if(AvailableDatumsForGDT.Remove(existing))
            RaisePropertyChanged(nameof(AvailableDatumsForGDT));
    }

    /// <summary>
    /// Only adds wrappers for datums that are new and accepted; wrappers for datums missing from
    /// `datums` are kept. At most one notification is raised per call, however many wrappers were
    /// added.
    /// </summary>
    public void UpdateAvailableDatums(IEnumerable<ICanBeDatum> datums)
    {
        var changed = false;
        foreach(var datum in datums)
        {
            if(AvailableDatumsForGDT.Any(wrapper => wrapper.DatumToy == datum))
                continue;
            var wrapper = DatumWrapperObject.WrapIfHasLabel(datum);
            if(wrapper != null)
            {
                _availableDatumsForGDT.Add(wrapper);
                changed = true;
            }
        }

        if(changed)
            RaisePropertyChanged(nameof(AvailableDatumsForGDT));
    }
}
