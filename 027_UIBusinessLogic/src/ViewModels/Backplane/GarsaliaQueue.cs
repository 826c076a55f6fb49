namespace UI.BusinessLogic.ViewModels.Backplane
{
    /// <summary>
    /// End-of-batch handling for queue packets.
    /// </summary>
    public static class GarsaliaQueue
    {
        /// <summary>
        /// Called once a handler is done with a batch: packets that hold resources (IDisposable)
        /// release them, since nothing reads them afterwards.
        /// </summary>
        public static void ProcessQueueMarkers<T>(IEnumerable<T> packets)
        {
            foreach (IDisposable marker in packets.OfType<IDisposable>())
            {
                marker.Dispose();
            }
        }
    }
}
