/*
 * Pairs an instrument action with a name; both can be set.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Instruments;

public interface IInstrumentActionPreset
{
    InstrumentAction InstrumentAction { get; set; }
    string Name { get; set; }
}
