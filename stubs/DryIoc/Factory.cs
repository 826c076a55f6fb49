// Stand-in for DryIoc.Factory of DryIoc.
namespace DryIoc
{
    /// <summary>
    /// Makes the instances of one registration and keeps them as its reuse says.
    /// </summary>
    public abstract class Factory
    {
        private readonly object _lock = new object();
        private object _kept;
        private bool _made;

        protected Factory(Reuse reuse, Setup setup)
        {
            Reuse = reuse ?? Reuse.Transient;
            Setup = setup ?? Setup.Default;
        }

        public Reuse Reuse { get; }

        public Setup Setup { get; }

        public virtual Type ImplementationType => null;

        protected abstract object Create(Container container, object[] args);

        /// <summary>
        /// A transient is made anew; a singleton is made once and kept (weakly if the setup says so).
        /// </summary>
        internal virtual object GetOrCreate(Container container, object[] args)
        {
            if (Reuse == Reuse.Transient)
            {
                return Create(container, args);
            }
            if (Reuse == Reuse.Scoped)
            {
                throw new ContainerException($"No scope is open to hold the scoped {ImplementationType?.Name ?? "service"}.");
            }
            lock (_lock)
            {
                if (_made && TryGetKept(out var kept))
                {
                    return kept;
                }
                var made = Create(container, args);
                Keep(made);
                _made = true;
                return made;
            }
        }

        protected void Keep(object instance)
        {
            _kept = Setup.WeaklyReferenced && instance != null ? new WeakReference(instance) : instance;
        }

        protected bool TryGetKept(out object instance)
        {
            instance = _kept is WeakReference weak ? weak.Target : _kept;
            return instance != null || !(_kept is WeakReference);
        }
    }
}
