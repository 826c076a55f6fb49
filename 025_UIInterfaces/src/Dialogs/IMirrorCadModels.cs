/*
 * A dialog-driving view model that takes the CAD toys to mirror and holds a settable mirror
 * object.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.Interfaces.Dialogs;

public interface IMirrorCadModels : IViewBoss, IDisposable, IViewStateAware, IDriveDialog, IRefreshable
{
    Toy MirrorObject { get; set; }
    void SetCadToys(IEnumerable<CADToy> cadToys);
}
