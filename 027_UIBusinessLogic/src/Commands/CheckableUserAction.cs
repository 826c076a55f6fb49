/*
 * A menu user action whose derived type reports a checked state.
 */
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public abstract class CheckableUserAction(IFacade facade) : UserAction(facade)
{
    public abstract bool IsChecked { get; }
}
