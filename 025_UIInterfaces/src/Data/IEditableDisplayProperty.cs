/*
 * A refreshable display property the user can edit, with a visibility check, a command factory for
 * user changes and a settable focus flag.
 */
using System;
using System.Runtime.CompilerServices;
using UI.Interfaces.Commands.Base;

namespace UI.Interfaces.Data
{
    public interface IEditableDisplayProperty : IRefreshable, IHaveVisibilityCheck
    {
        Func<ICommandBase> OnUserChanged { get; }
        bool HasFocus { get; set; }
    }
}
