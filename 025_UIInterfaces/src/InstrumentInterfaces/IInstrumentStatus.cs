/*
 * Exposes an instrument's current state and the search and configure controls a status display
 * binds to. CurrentState has only a getter, so SetCurrentState is the way to change it.
 */
using System.Windows.Input;
using UI.Interfaces.Data;

namespace UI.Interfaces.InstrumentInterfaces;

public interface IInstrumentStatus
{
    InstrumentState CurrentState { get;}
    IButtonValue CancelSearchForTarget { get; }
    IButtonValue CancelWaitingForTarget { get; }
    IButtonValue StartSearchForTargetDisplayProperty { get; }
    ICommand ConfigureSearchParameters { get; }
    void SetCurrentState(InstrumentState state);
}
