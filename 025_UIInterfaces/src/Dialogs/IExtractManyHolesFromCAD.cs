/*
 * A dialog-driving view model that holds a settable CadFacesHolder, along with view-state, refresh
 * and disposal.
 */
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;
using UI.Interfaces.UI;

namespace UI.Interfaces.Dialogs;

public interface IExtractManyHolesFromCAD : IViewBoss, IDisposable, IViewStateAware, IDriveDialog, IRefreshable
{
    CadFacesHolder CadFacesHolder { get; set; }
}
