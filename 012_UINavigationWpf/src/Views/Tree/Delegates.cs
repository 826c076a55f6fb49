/*
 * Command factories for tree mouse events; mouse-down also returns the desired visibility state
 * through an out parameter.
 */
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.Navigation.Wpf.Views.Tree
{
    public delegate ICommandBase MouseClickDelegate(ICubbyViewModel cubVm, VisibilityState desiredVisState);
    public delegate ICommandBase MouseDownDelegate(IToyViewModel toyVm, out VisibilityState desiredVisState);
}
