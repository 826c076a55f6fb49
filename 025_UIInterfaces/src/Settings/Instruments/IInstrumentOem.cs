/*
 * Declares an instrument maker with a name and logo, set through Init, and its list of add-in
 * infos.
 */
namespace UI.Interfaces.Settings.Instruments;

public interface IInstrumentOem
{
    string Name { get; }
    string Logo { get; }
    List<IInstrumentAddInInfo> AvailableAddinInfo { get; }

    void Init(string name, string logo);
}
