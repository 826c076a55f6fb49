/*
 * Base for import commands that fix their target Parent at construction. A cubby holding an
 * IDrillableContainer is kept, while null or any other cubby falls back to the top data node's
 * first holder.
 */
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands.Thing;

public abstract class ImportThingBaseCommand : CommandWithCubbyResultsBase
{
    protected ImportThingBaseCommand(IFacade facade, Cubby parentContext = null) : base(facade)
    {
        Parent = ValidateParent(parentContext);
    }

    public Cubby Parent { get; }

    Cubby ValidateParent(Cubby chk)
    {
        if (chk?.GetToy() is IDrillableContainer)
            return chk;

        return Facade.Building.DataNode.GetToy().GetFirstHolderOfMe();
    }
}
