/*
 * Reads one property by name from each selected object through reflection, so the per-object
 * values behind a multi-edit can be gathered.
 */
using GARSALIA.Logging;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UI.BusinessLogic.Helpers;
using UI.Interfaces.Managers;


namespace UI.BusinessLogic.DisplayProperties
{
    public static class MultiValueHelper
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MultiValueHelper");

        public static IEnumerable<TValueType> GetValues<TValueType>(this IMultiValue value, IEnumerable<object> data, PropertyInfo prop) where TValueType : class
        {
            // The query is deferred: Any runs it once, and each later enumeration by the caller
            // reflects over the objects again. Values of another type are dropped just like nulls.
            var ret = data.Select(d => new {key = d, val = GetPropertyValue(prop, d) as TValueType})
                .Where(a => a.val != null).Select(a => a.val);
            if (!ret.Any())
                logger.Error($"For objects '{string.Join(", ", data.Select(d => d?.GetType().Name))}', all values are null for property '{prop.Name}'");
            return ret;
        }

        public static object GetPropertyValue(PropertyInfo propSource, object dataSource)
        {
            // Matches on both name and property type against the object's runtime type, so objects
            // of unrelated classes that share the property still work; returns null when nothing
            // matches.
            return ReflectionHelper.GetProperties(dataSource.GetType()).FirstOrDefault(p => p.Name == propSource.Name && p.PropertyType == propSource.PropertyType)?
                .GetValue(dataSource);
        }

        public static TType GetPropertyValue<TType>(this IMultiValue source, PropertyInfo prop, object dataSource) where TType : class
        {
            return GetPropertyValue(prop, dataSource) as TType;
        }
    }
}
