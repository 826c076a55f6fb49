namespace GARSALIA.Core
{
    /// <summary>
    /// An <see cref="NQueue{T}"/> that keeps only the newest waiting packet of each of the given
    /// types (streaming updates): enqueuing one drops the older waiting packet of the same type.
    /// Packets of other types are all kept.
    /// </summary>
    public class NQueueAdvanced<T> : NQueue<T>
    {
        private readonly HashSet<Type> _latestOnlyTypes;
        private readonly bool _allowDuplicates;

        /// <param name="latestOnlyTypes">Types of which only the newest waiting packet is kept.</param>
        /// <param name="allowDuplicatesOfHighestPriorityType">When true, packets of those types are not collapsed either.</param>
        public NQueueAdvanced(Action<List<T>> handler, string name, HashSet<Type> latestOnlyTypes = null,
            bool allowDuplicatesOfHighestPriorityType = false, ThreadPriority priority = ThreadPriority.Normal)
            : base(handler, name, priority)
        {
            _latestOnlyTypes = latestOnlyTypes ?? new HashSet<Type>();
            _allowDuplicates = allowDuplicatesOfHighestPriorityType;
        }

        protected override void AddPending(List<T> pending, T packet)
        {
            var type = packet?.GetType();
            if (!_allowDuplicates && type != null && _latestOnlyTypes.Contains(type))
            {
                pending.RemoveAll(p => p?.GetType() == type);
            }
            pending.Add(packet);
        }
    }
}
