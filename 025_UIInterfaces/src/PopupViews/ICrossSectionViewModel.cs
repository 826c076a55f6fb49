/*
 * A cross-section view model holding one cut toy, set through SetToy, along with a camera update
 * and its facade.
 */
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;

namespace UI.Interfaces.PopupViews;

public interface ICrossSectionViewModel : IGarsaliaViewModel, IRefreshable, IDisposable
{
    CrossSectionCutToy CrossSectionCutToy { get; }
    void SetToy(CrossSectionCutToy toy);
    void UpdateCamera();

    IFacade Facade { get; }
}
