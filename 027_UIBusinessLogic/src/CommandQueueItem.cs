/*
 * Runs one queued command and records its outcome on the command itself. Process stamps
 * LastResult, LastException, LastStart and LastEnd around the subclass's OnProcess. It runs the
 * subclass's PostProcess only after a successful run. A failure other than cancellation is turned
 * into a user message by MapCommandExceptionToUserMessage and shown as a four-second toast.
 */
using System;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using Prism.Events;
using UI.BusinessLogic.ViewModels.Base;


namespace UI.BusinessLogic
{
    public abstract class CommandQueueItem
    {

        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("CommandQueueItem");
        /// <summary>
        /// Resolved from the IoC container on every access, not cached.
        /// </summary>
        private static IEventAggregator Aggregator => IoC.Current.Container.GetInstance<IEventAggregator>();

        protected CommandQueueItem(ICommandBase cmd)
        {
            Command = cmd;
        }

        /// <summary>
        /// Static, so one switch covers every queue item; subclasses check it before writing to the
        /// command logger.
        /// </summary>
        public static bool LogCommands { get; set; } = false;

        public ICommandBase Command { get; }

        public void Process(CancellationToken cancelToken)
        {
            try
            {
                Command.LastResult = true;
                Command.LastException = null;
                Command.LastStart = DateTime.Now;
                OnProcess(cancelToken);
            }
            catch (Exception ex)
            {
                Command.LastResult = false;
                Command.LastException = ex;
                logger.Error("Command LastResult = false: " + Command.Description);
                logger.Info("Execution of command " + ((ex is OperationCanceledException) ? "cancelled" : "interrupted") + ".", ex);
                // A cancelled command fails silently for the user; only other exceptions lead to a
                // toast.
                if (!(ex is OperationCanceledException))
                {

                    string errorMessage = MapCommandExceptionToUserMessage.GetErrorMessage(Command);
                    if (errorMessage != null)
                        PostMessageForUser(errorMessage);
                }
            }
            finally
            {
                Command.LastEnd = DateTime.Now;
                // PostProcess runs inside finally, so an exception it throws is not caught here
                // and leaves Process.
                if (Command.LastResult)
                    PostProcess();
            }
        }

        protected abstract void OnProcess(CancellationToken cancelToken);

        protected abstract void PostProcess();

        private static void PostMessageForUser(string message)
        {
            Aggregator.GetEvent<ShowToastEvent>().Publish(new ShowToastPayload
            {
                ToastTitle = message,
                ToastDuration = TimeSpan.FromSeconds(4)
            });
        }


    }
}
