/*
 * Syncs a projection plane through a facade into a PlaneToy, and a settable flag tells whether the
 * planes are synced.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public interface IMapProjectionPlane 
{
    PlaneToy SyncProjectionPlane(IFacade facade);

    bool ProjectionPlanesSynced { get; set; }
}
