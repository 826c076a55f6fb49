// Stand-in for DryIoc.ReflectionFactory of DryIoc.
using System.Reflection;

namespace DryIoc
{
    /// <summary>
    /// Makes its service by calling a constructor of the implementation type, resolving the parameters.
    /// Without a Made constructor it takes the one with the most parameters that can all be supplied.
    /// </summary>
    public sealed class ReflectionFactory : Factory
    {
        private readonly Made _made;

        public ReflectionFactory(Type implementationType, Reuse reuse = null, Made made = null, Setup setup = null) : base(reuse, setup)
        {
            if (implementationType == null || implementationType.IsAbstract || implementationType.IsInterface)
            {
                throw new ContainerException($"{implementationType} is not a concrete type to make.");
            }
            ImplementationType = implementationType;
            _made = made;
        }

        public override Type ImplementationType { get; }

        protected override object Create(Container container, object[] args)
        {
            args ??= Array.Empty<object>();
            // DryIoc's default rules throw for an implementation type with more than one public
            // constructor unless a constructor selection rule is set. This stub always falls back
            // to the constructor with the most parameters it can supply.
            var constructor = _made?.Constructor ?? ImplementationType.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || container.IsRegistered(p.ParameterType, null)
                    || args.Any(a => p.ParameterType.IsInstanceOfType(a))))
                ?? throw new ContainerException($"No constructor of {ImplementationType} has parameters that can all be resolved.");
            var left = args.ToList();
            var values = constructor.GetParameters().Select(p =>
            {
                var arg = left.FirstOrDefault(a => p.ParameterType.IsInstanceOfType(a));
                if (arg != null)
                {
                    left.Remove(arg);
                    return arg;
                }
                return p.HasDefaultValue && !container.IsRegistered(p.ParameterType, null)
                    ? p.DefaultValue
                    : container.Resolve(p.ParameterType, null, IfUnresolved.Throw, null, null);
            }).ToArray();
            try
            {
                return constructor.Invoke(values);
            }
            catch (TargetInvocationException ex)
            {
                throw new ContainerException($"The constructor of {ImplementationType} failed: {ex.InnerException?.Message}", ex.InnerException);
            }
        }
    }
}
