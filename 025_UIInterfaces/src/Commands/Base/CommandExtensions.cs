/*
 * Runs an ICommand with a null parameter, but only if CanExecute(null) returns true.
 */
using System.Windows.Input;

namespace UI.Interfaces.Commands.Base
{
    public static class CommandExtensions
    {
        public static void ExecuteIfAble(this ICommand cmd)
        {
            if (cmd.CanExecute(null))
            {
                cmd.Execute(null);
            }
        }
    }
}
