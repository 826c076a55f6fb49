/*
 * Pairs a command with its ExecutionType. Both are set once in the constructor and are read-only
 * afterwards.
 */
namespace UI.Interfaces.Commands.Base
{
    public class LoggableCommand : ILoggableCommand
    {
        public ExecutionType ExecutionType { get; private set; }
        public ICommandBase Command { get; private set; }

        public LoggableCommand(ExecutionType type, ICommandBase cmd)
        {
            this.Command = cmd;
            this.ExecutionType = type;
        }
    }
}
