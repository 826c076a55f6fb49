/*
 * Holds the set of wrapped datums available for GD&T. The set changes one datum at a time or is
 * updated from a sequence, and changes are notified as property changes.
 */
using GARSALIA.Data.Metrology.GDT;
using System.ComponentModel;

namespace UI.Interfaces.UI;

public interface IWrappedDatumsMediator : INotifyPropertyChanged
{
    HashSet<IDatumWrapperObject> AvailableDatumsForGDT { get; }
    void AddOrSetAvailableDatum(ICanBeDatum datum);
    void RemoveAvailableDatum(ICanBeDatum datum);

    void UpdateAvailableDatums(IEnumerable<ICanBeDatum> datums);
}
