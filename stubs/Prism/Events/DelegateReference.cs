// Stand-in for Prism.Events.DelegateReference of Prism.
using System.Reflection;

namespace Prism.Events
{
    /// <summary>
    /// Holds a delegate strongly, or only its target weakly so that a subscriber can be collected.
    /// </summary>
    public sealed class DelegateReference
    {
        private readonly Delegate _delegate;
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly Type _delegateType;

        public DelegateReference(Delegate @delegate, bool keepReferenceAlive)
        {
            if (keepReferenceAlive || @delegate.Target == null)
            {
                _delegate = @delegate;
                return;
            }
            _target = new WeakReference(@delegate.Target);
            _method = @delegate.Method;
            _delegateType = @delegate.GetType();
        }

        /// <summary>The delegate, or null once its target was collected.</summary>
        public Delegate Target => _delegate ?? (_target.Target is object target ? _method.CreateDelegate(_delegateType, target) : null);

        public bool TargetEquals(Delegate @delegate) =>
            _delegate != null ? _delegate.Equals(@delegate) : _target.Target == @delegate?.Target && _method == @delegate?.Method;
    }
}
