/*
 * Base for user actions that build a command, targeting by default the active play list, with
 * IndexToAdd starting at -1.
 */
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands;

public abstract class PlayToyUserActionBase : UserAction
{
    public abstract ICommandBase BuildCommand();

    public int IndexToAdd { get; set; } = -1;

    protected PlayToyUserActionBase(IFacade facade, Toy? parent = null) : base(facade)
    {
        TargetParent = parent ?? facade.PlayToysManager.ActivePlayList;
    }

    public Toy? TargetParent { get; set; }
}
