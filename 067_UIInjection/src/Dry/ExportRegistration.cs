using System.Composition;
using System.Reflection;
using DryIoc;

namespace UI.Injection.Dry
{
    /// <summary>
    /// Registers the MEF-attributed parts of assemblies with DryIoc.
    /// </summary>
    public static class ExportRegistration
    {
        /// <summary>
        /// Registers every concrete class with [Export] under each exported contract (its type, or the
        /// self type, keyed by the contract name if one is given). One factory serves all contracts of a
        /// class, so a [Shared] part is a single instance; other parts are transient. The
        /// [ImportingConstructor] is used when there is one. Types an assembly cannot load are skipped.
        /// </summary>
        public static void RegisterExportsV2(this IContainer container, IEnumerable<Assembly> assemblies)
        {
            foreach (var type in assemblies.Distinct().SelectMany(LoadableTypes))
            {
                var exports = type.GetCustomAttributes<ExportAttribute>(false).ToList();
                if (exports.Count == 0 || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
                {
                    continue;
                }
                var constructor = type.GetConstructors().FirstOrDefault(c => c.IsDefined(typeof(ImportingConstructorAttribute)));
                var reuse = type.IsDefined(typeof(SharedAttribute)) ? Reuse.Singleton : Reuse.Transient;
                var factory = new ReflectionFactory(type, reuse, constructor == null ? null : Made.Of(constructor));
                foreach (var export in exports)
                {
                    container.Register(factory, export.ContractType ?? type, export.ContractName, IfAlreadyRegistered.AppendNewImplementation);
                }
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
