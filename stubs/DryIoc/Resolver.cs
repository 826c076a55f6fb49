// Stand-in for DryIoc.Resolver of DryIoc: the Resolve extension methods.
using System.Composition;
using System.Reflection;

namespace DryIoc
{
    /// <summary>
    /// Resolution shortcuts over <see cref="IResolverContext"/>.
    /// </summary>
    public static class Resolver
    {
        public static object Resolve(this IResolverContext resolver, Type serviceType, IfUnresolved ifUnresolved = IfUnresolved.Throw) =>
            resolver.Resolve(serviceType, null, ifUnresolved, null, null);

        public static object Resolve(this IResolverContext resolver, Type serviceType, object serviceKey,
            IfUnresolved ifUnresolved = IfUnresolved.Throw, Type requiredServiceType = null, object[] args = null) =>
            resolver.Resolve(serviceType, serviceKey, ifUnresolved, requiredServiceType, args);

        public static object Resolve(this IResolverContext resolver, Type serviceType, object[] args) =>
            resolver.Resolve(serviceType, null, IfUnresolved.Throw, null, args);

        public static TService Resolve<TService>(this IResolverContext resolver, IfUnresolved ifUnresolved = IfUnresolved.Throw) =>
            (TService)resolver.Resolve(typeof(TService), null, ifUnresolved, null, null);

        /// <summary>
        /// Sets the members named, or else (as the attributed-model rules do) the properties and fields marked
        /// [Import], resolved by their type and the import's contract name; members that do not resolve are left.
        /// </summary>
        public static object InjectPropertiesAndFields(this IResolverContext resolver, object instance, params string[] propertyAndFieldNames)
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            var type = instance.GetType();
            var members = type.GetProperties(flags).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0)
                .Select(p => (Member: (MemberInfo)p, p.PropertyType, Set: (Action<object>)(v => p.SetValue(instance, v))))
                .Concat(type.GetFields(flags).Where(f => !f.IsInitOnly).Select(f => (Member: (MemberInfo)f, f.FieldType, Set: (Action<object>)(v => f.SetValue(instance, v)))));
            foreach (var member in members)
            {
                var import = member.Member.GetCustomAttribute<ImportAttribute>();
                if (propertyAndFieldNames.Length > 0 ? !propertyAndFieldNames.Contains(member.Member.Name) : import == null)
                {
                    continue;
                }
                var value = resolver.Resolve(member.Item2, import?.ContractName, IfUnresolved.ReturnDefault, null, null);
                if (value != null)
                {
                    member.Set(value);
                }
            }
            return instance;
        }
    }
}
