namespace UI.Interfaces.Commands.Base;

/// <summary>
/// A user action offered as a menu entry.
/// </summary>
public interface IMenuUserAction : IUserAction
{
}
