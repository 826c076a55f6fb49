/*
 * Creates one construction from a single given PhysicalToy by running the base helper, then
 * requests a dirt sweep. It passes no reference parent, index -1 and not a guide point, enables
 * projection to a cloud or sole CAD mesh, and leaves the projection plane on by default.
 */
#nullable enable

using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.BusinessLogic.Base;
using System.Threading;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public class CreateConstructionFromPhysicalToyCommand(IFacade facade, GARSALIA.Data.Framework.Thing parent, 
                                                      PhysicalToy physToy, string? customName = null) 
    : CreateConstructionFromPhysicalToyCommandBase(facade, parent, customName, 
                                                   null, -1, false, true, true)
{
    public PhysicalToy PhysicalToy { get; set; } = physToy;
    public override Exception? CanExecuteException => null;

    public override void Do(CancellationToken cancelToken = default)
    {
        CreateConstructionForPhysicalToy(PhysicalToy, cancelToken);
        RequestDirtSweep();
    }

    public override string Description { get => Localization.CommandStrings.ExtractFeaturesFromCadUsingPointsMenuTitle; set { } }
}
