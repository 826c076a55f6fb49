/*
 * Contract for a clickable breakpoint marker that tracks whether execution is active.
 */
using System.Windows.Input;

namespace UI.Scripting.Interfaces
{
    public interface IBreakpointMarker
    {
        bool InExecutionMode { get; set; }

        ICommand OnClick { get; }
    }
}
