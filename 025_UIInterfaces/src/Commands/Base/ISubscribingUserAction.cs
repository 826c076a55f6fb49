namespace UI.Interfaces.Commands.Base;

/// <summary>
/// A menu action whose can-execute state follows subscribed events (selection, content of the
/// facade, instrument status).
/// </summary>
public interface ISubscribingUserAction : IMenuUserAction, IDisposable
{
}
