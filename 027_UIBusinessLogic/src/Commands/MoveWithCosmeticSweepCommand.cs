/*
 * A move that, after each Do, Undo and Redo, also raises a toy update on the new parent and
 * requests a dirt sweep, so the parent is refreshed even when the move alone would not trigger it.
 */
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands;

public class MoveWithCosmeticSweepCommand : MoveCommand
{

    public MoveWithCosmeticSweepCommand(UI.Interfaces.Data.IFacade facade, List<Cubby> cubbies, Toy newParentToy, bool clearDestination = false, int index = -1)
        : base(facade, cubbies, newParentToy, clearDestination, index)
    {
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        // The update runs after the whole move, including its sweep and any cleanup deletes.
        base.Do(cancelToken);
        Building.OnToyUpdate(NewParentToy);
        RequestDirtSweep();
    }

    public override void Undo()
    {
        base.Undo();
        Building.OnToyUpdate(NewParentToy);
        RequestDirtSweep();
    }

    public override void Redo()
    {
        base.Redo();
        Building.OnToyUpdate(NewParentToy);
        RequestDirtSweep();
    }
}
