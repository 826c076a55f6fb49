using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Swaps a construction's behavior for one of the kind chosen by the user. The behaviors offered to the
/// user are shared templates, so the construction gets its own new instance of that type.
/// </summary>
public class SetBehaviorCommand(IFacade facade, Construction construction, ConstructionBehavior newBehavior)
    : BakeBehaviorCommand(facade, construction, construction.Behavior, (ConstructionBehavior)Activator.CreateInstance(newBehavior.GetType()))
{
    public ConstructionBehavior NewBehavior { get; } = newBehavior;
}
