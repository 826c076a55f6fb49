namespace UI.Injection
{
    /// <summary>
    /// Runs work on the UI thread.
    /// </summary>
    public interface IDispatcher
    {
        /// <summary>
        /// Runs the action on the UI thread and returns when it is done.
        /// </summary>
        void Invoke(Action action);

        /// <summary>
        /// Runs the action at once on the UI thread, else queues it there; the task completes when it has run.
        /// </summary>
        Task BeginInvoke(Action action);

        /// <summary>
        /// Returns once the UI thread has worked off what was queued before the call.
        /// </summary>
        void Wait();

        /// <summary>
        /// True on the UI thread.
        /// </summary>
        bool CheckAccess();
    }
}
