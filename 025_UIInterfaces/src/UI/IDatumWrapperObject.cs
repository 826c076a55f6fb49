/*
 * Wraps a datum-capable toy together with its plain and GD&T labels, and is refreshable.
 */
using GARSALIA.Data.Metrology.GDT;
using UI.Interfaces.Data;

namespace UI.Interfaces.UI;

public interface IDatumWrapperObject : IRefreshable
{
    ICanBeDatum DatumToy { get; }

    string Label { get; }

    string GDTLabel { get; }
}
