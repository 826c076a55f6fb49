/*
 * Project settings tied to a facade through SetFacade: user, job, part and serial fields, a
 * projection direction option, a GD&T profile and project units. It has a reset to defaults and a
 * change event; units are replaced only through SetUnits.
 */
namespace UI.Interfaces.Data;

using System;
using global::UI.Data.Data;
using GARSALIA.Data.Metrology;

public interface IProjectSettings: IDisposable{
    void SetFacade(IFacade facade);
    string UserName { get; set; }
    string JobName { get; set; }
    string PartNumber { get; set; }
    string SerialNumber { get; set; }
    bool MatchFaceDirectionForProjection { get; set; }
    IGDTProfile GDTProfile { get; }
    IDisplayFormatter ProjectUnits { get; }
    void SetUnits(IDisplayFormatter newUnits);
    void RestoreDefaults();
    event EventHandler ProjectSettingsChanged;
}
