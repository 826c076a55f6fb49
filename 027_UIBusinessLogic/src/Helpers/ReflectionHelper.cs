/*
 * Indexes the types of the application's own loaded libraries once, in the static constructor,
 * into name-keyed maps, and offers cached reflection lookups of properties, fields, methods and
 * constructors per type. The static constructor runs before any member is first used; it reports
 * scan progress to a splash screen service taken from the container and fills the maps that
 * FindType reads. The member caches are filled lazily on the first request for a type, and the
 * cached lists are then handed to every caller. GetAutoCompleteResults finds attributed methods on
 * a type and invokes them with no target. It then turns either an enum description or a ready item
 * list into autocomplete results, using TranslateDescription for enums.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;
using AutoCompleteItem = UI.BusinessLogic.Scripting.AutoCompleteItem;

namespace UI.BusinessLogic.Helpers
{
    public static class ReflectionHelper
    {
        private static readonly GARSALIA.Logging.ILogIt logger = GARSALIA.Logging.LogItFactory.Instance.GetLogger("ReflectionHelper");
        #region Class Variables

        /// <summary>
        /// Each cache maps a type to the list built on its first lookup; the getters lock on the
        /// cache object so the check-then-add step cannot run twice for the same type.
        /// </summary>
        private static readonly GARSALIA.Core.GarsaliaThreadSafeDictionary<Type, List<PropertyInfo>> PropertyCache = new GarsaliaThreadSafeDictionary<Type, List<PropertyInfo>>();
        private static readonly GARSALIA.Core.GarsaliaThreadSafeDictionary<Type, List<FieldInfo>> FieldCache = new GarsaliaThreadSafeDictionary<Type, List<FieldInfo>>();
        private static readonly GARSALIA.Core.GarsaliaThreadSafeDictionary<Type, List<MethodInfo>> MethodCache = new GarsaliaThreadSafeDictionary<Type, List<MethodInfo>>();
        private static readonly GARSALIA.Core.GarsaliaThreadSafeDictionary<Type, List<ConstructorInfo>> ConstructorCache = new GarsaliaThreadSafeDictionary<Type, List<ConstructorInfo>>();
        /// <summary>
        /// Read by GetAutoCompleteResults to decide whether provider methods must be invoked; keyed
        /// by type, then by property name.
        /// </summary>
        private static readonly GARSALIA.Core.GarsaliaThreadSafeDictionary<Type, Dictionary<string, AutoCompleteItems>> AutoCompleteItemsCache = new GarsaliaThreadSafeDictionary<Type, Dictionary<string, AutoCompleteItems>>();


        /// <summary>
        /// Full names of the assemblies the static constructor scanned, in scan order.
        /// </summary>
        public static readonly List<string> ProcessedAssemblies = new List<string>();
        /// <summary>
        /// Total progress the type scan may add to the splash screen status, split evenly across
        /// the scanned assemblies.
        /// </summary>
        private static readonly double _availableProgress = 8d;
        /// <summary>
        /// Keyed by Type.Name without namespace; when two types share a name, only the first one
        /// found is kept.
        /// </summary>
        private static Dictionary<string, Type> _garsaliaTypes { get; }
        /// <summary>
        /// Keyed by the last dot-separated segment of the type name; FindType falls back to it when
        /// the exact name is missing.
        /// </summary>
        private static Dictionary<string, Type> _garsaliaSlimTypeNames { get; }
        /// <summary>
        /// Holds every indexed type assignable to ViewModelBase, including ViewModelBase itself.
        /// </summary>
        public static Dictionary<string, Type> ViewModelTypes { get; }
        /// <summary>
        /// Holds every indexed type whose name ends in "View", compared case-insensitively.
        /// </summary>
        public static Dictionary<string, Type> ViewTypes { get; }

        #endregion

        #region static constructor

        static ReflectionHelper()
        {
            try
            {
                // Only the application's own libraries are indexed: the engine GARSALIA, names containing
                // "GARSALIA." or "UI.", excluding names ending in "Plugin". Only assemblies
                // already loaded into the domain at first use of this class are seen.
                var garsaliaAssemblies = AppDomain.CurrentDomain.GetAssemblies()
                                             .Select(a => new { a, name = a.GetName().Name }).Where(a => (a.name == "GARSALIA" || a.name.Contains("GARSALIA.") || a.name.Contains("UI.")) && !a.name.EndsWith("Plugin"))
                                             .Select(a => a.a).ToList();
                var totalAssemblies = garsaliaAssemblies.Count;

                var availableProgress = _availableProgress;
                // Per-assembly progress step; with 4 assemblies it is 8 / 4 = 2.
                var segment = availableProgress / totalAssemblies;

                _garsaliaTypes = new Dictionary<string, Type>();
                _garsaliaSlimTypeNames = new Dictionary<string, Type>();
                ViewModelTypes = new Dictionary<string, Type>();
                ViewTypes = new Dictionary<string, Type>();


                var viewModelType = typeof(ViewModelBase);

                ISplashScreenStatus status = null;
                // Progress reporting is skipped under unit tests and when no container exists yet,
                // so status stays null and every status update below is skipped.
                if (!Globals.InUnitTest)
                {
                    if (IoC.Current?.Container!=null)
                    {
                        status = IoC.Current?.Container?.GetInstance<ISplashScreenStatus>();
                    }
                }
                
                foreach (var assembly in garsaliaAssemblies)
                {
                    // The static budget is consumed as assemblies are processed, and a step is
                    // added to the status only while the remaining budget stays above zero.
                    if ((_availableProgress -= segment) > 0 && status != null)
                    {
                        status.Status += segment;
                    }

                    ProcessedAssemblies.Add(assembly.FullName);
                    IEnumerable<Type> types;
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        // When some types fail to load, the ones that did load are still indexed,
                        // and the null entries for failed types are dropped.
                        types = e.Types.Where(t => t != null);
                    }

                    foreach (var type in types)
                    {
                        // The name guard also keeps the ViewModelTypes and ViewTypes adds below
                        // from meeting an existing key, since all three maps use type.Name.
                        if (!_garsaliaTypes.ContainsKey(type.Name))
                        {
                            _garsaliaTypes.Add(type.Name, type);

                            if (viewModelType.IsAssignableFrom(type))
                            {
                                ViewModelTypes.Add(type.Name, type);
                            }

                            if (type.Name.EndsWith("View", StringComparison.InvariantCultureIgnoreCase))
                            {
                                ViewTypes.Add(type.Name, type);
                            }

                            _garsaliaSlimTypeNames.Add(type.Name.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Last(), type);
                        }
                    }
                }

                if (status != null)
                {
                    // Adds whatever budget the loop left unspent, so the splash screen receives
                    // the remainder after the scan.
                    status.Status += _availableProgress;
                }
                
            }
            catch (Exception err)
            {
                // The exception is logged and swallowed, so the maps keep only what was indexed
                // before the error.
                logger.Fatal("Unable to get all the types", err);
            }
        }

        #endregion

        #region Public Extension methods

        /// <summary>
        /// With a non-null instance the runtime type is used, so a Base variable holding a Derived
        /// object yields Derived's properties; a null variable falls back to the declared type
        /// TType.
        /// </summary>
        public static List<PropertyInfo> GetProperties<TType>(this TType instance) where TType : class
        {
            if (instance == null)
            {
                return GetProperties(typeof(TType));
            }
            else
            {
                return GetProperties(instance.GetType());
            }
        }

        public static List<FieldInfo> GetFields<TType>(this TType instance) where TType : class
        {
            if (instance == null)
            {
                return GetFields(typeof(TType));
            }
            else
            {
                return GetFields(instance.GetType());
            }
        }

        public static List<MethodInfo> GetMethods<TType>(this TType instance) where TType : class
        {
            if (instance == null)
            {
                return GetMethods(typeof(TType));
            }
            else
            {
                return GetMethods(instance.GetType());
            }
        }

        #endregion

        #region Public Methods

        public static List<PropertyInfo> GetProperties(Type type)
        {
            lock (PropertyCache)
            {
                if (!PropertyCache.ContainsKey(type))
                {
                    // Instance-only flags make FlattenHierarchy add nothing. Private properties
                    // declared on base classes are not returned, unlike GetFields, which walks
                    // every base type.
                    var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)
                                         .Select(prop => prop).ToList();
                    PropertyCache.Add(type, properties);
                }
                // Returns the cached list itself, so any change a caller makes to it is seen by
                // later callers for the same type.
                return PropertyCache[type];
            }
        }

        public static List<MethodInfo> GetMethods(Type type)
        {
            lock (MethodCache)
            {
                if (!MethodCache.ContainsKey(type))
                {
                    // Only public instance methods are listed; static and non-public methods are
                    // left out.
                    var returnVal = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                                        .Select(prop => prop).ToList();
                    MethodCache.Add(type, returnVal);
                }
                return MethodCache[type];
            }
        }

        public static List<ConstructorInfo> GetConstructors(Type type)
        {
            lock (ConstructorCache)
            {
                if (!ConstructorCache.ContainsKey(type))
                {
                    // Only public instance constructors are listed.
                    var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public)
                                           .Select(c => c).ToList();
                    ConstructorCache.Add(type, constructors);
                }
                return ConstructorCache[type];
            }
        }

        public static AutoCompleteItems GetAutoCompleteResults(IFacade facade, Type type, string propertyName, object filterVal)
        {
            lock (AutoCompleteItemsCache)
            {
                AutoCompleteItemsCache.TryGetValue(type, out var autoCompleteList);
                // Providers are invoked when the type has no cache entry, or when it has one that
                // lacks the property or a filter value is given.
                if (!AutoCompleteItemsCache.ContainsKey(type) || autoCompleteList != null && (!autoCompleteList.ContainsKey(propertyName) || filterVal != null))
                {
                    var returnValue = false;
                    var isItemList = false;
                    // GetMethods() with no flags sees public instance and static methods. Each
                    // method marked AutoCompleteEnumAttribute is invoked with no target and the
                    // arguments (facade, propertyName), and its return value is kept as Detail.
                    var resultsList = type.GetMethods()
                                          .Select(method => new {
                                              method,
                                              attribute = method
                                                  .GetCustomAttribute<AutoCompleteEnumAttribute>()
                                          }).Where(a => a.attribute != null)
                                          .Select(a => new { a, val = a.method.Invoke(null, new object[] { facade, propertyName }) })
                                          .Select(a => new { Detail = a.val }).ToList();
                    returnValue = true;

                    // The first result's Item1 is read dynamically; a non-null value selects enum
                    // mode, while an empty list or a null Item1 leads to the fallback providers.
                    object firstResult = ((dynamic)resultsList.FirstOrDefault()?.Detail)?.Item1;
                    if (firstResult == null)
                    {
                        returnValue = false;
                        if (filterVal != null)
                        {
                            resultsList = type.GetMethods()
                                              .Select(method => new {
                                                  method,
                                                  attribute = method
                                                      .GetCustomAttribute<AutoCompleteFilteredAttribute>()
                                              }).Where(a => a.attribute != null)
                                              .Select(a => new { a, val = a.method.Invoke(null, new object[] { facade, propertyName, ((string)filterVal).Replace("\"", string.Empty) }) })
                                              .Select(a => new { Detail = a.val }).ToList();
                        }
                        else
                        {
                            resultsList = type.GetMethods().Select(method => new
                                                  {
                                                      method,
                                                      attribute = method
                                                          .GetCustomAttribute<AutoCompleteAttribute>()
                                                  }).Where(a => a.attribute != null)
                                                  .Select(a => new { a, val = a.method.Invoke(null, new object[] { facade, propertyName }) })
                                                  .Select(a => new { Detail = a.val }).ToList();
                        }

                        // A fallback result is returned only when the first provider returned an
                        // AutoCompleteItems instance; otherwise the loop returns nothing and the
                        // method ends with null.
                        if (resultsList.FirstOrDefault()?.Detail != null &&
                            resultsList.FirstOrDefault()?.Detail is AutoCompleteItems)
                        {
                            isItemList = true;
                        }
                    }

                    foreach (dynamic enumProp in resultsList)
                    {
                        // In enum mode only the first result is used, because this branch returns
                        // on the first pass of the loop.
                        if (returnValue)
                        {
                            // Item1 must be the enum type and Item2 the list of member names to
                            // leave out; a null exclusion list keeps every member.
                            var enumerationType = enumProp?.Detail?.Item1 as Type;
                            var excludeItems = enumProp?.Detail?.Item2 as List<string>;

                            var items = new AutoCompleteItem(typeof(string));

                            var val = TranslateDescription(enumerationType, excludeItems);
                            if (val.HasElements())
                            {
                                val.ForEach(el =>
                                {
                                    // Each entry pairs the enum member name as Value with its
                                    // localization key as Description; for an enum {Red, Green}
                                    // with Green excluded, only Red is added.
                                    items.Add(new ValueDetail() { Value = el.Key, Description = el.Value });
                                });
                            }

                            return new AutoCompleteItems() { items };
                        }
                        else if (isItemList)
                        {
                            return enumProp?.Detail as AutoCompleteItems;
                        }
                    }
                }
                return null;
            }
        }

        public static Dictionary<string, string> TranslateDescription(Type enumType, List<string> excludeItems)
        {
            var retVal = new Dictionary<string, string>();
            // Looks up an EnumHelper.GetLocalizationKey overload taking exactly this enum type;
            // when there is none, every description stays null and the result is empty.
            var staticLocalizationKeyMethod = typeof(EnumHelper).GetMethod("GetLocalizationKey", new[] { enumType });
            // Enum.GetValues requires enumType to be an enum type and throws otherwise.
            foreach (var enumVal in Enum.GetValues(enumType))
            {
                var description = string.Empty;
                try
                {
                    if (excludeItems != null && excludeItems.Contains(enumVal.ToString()))
                        continue;
                    description = staticLocalizationKeyMethod?.Invoke(null, new[] { enumVal }) as string;
                }
                catch (TargetInvocationException err)
                {
                    // Reflection wraps the callee's exception in TargetInvocationException; a
                    // NotImplementedException inside it skips that value, and any other error is
                    // rethrown.
                    if (err.InnerException is NotImplementedException)
                    {
                        continue;
                    }

                    throw;
                }
                // Values whose key is null or empty are left out, so the result can hold fewer
                // entries than the enum has members.
                if (!string.IsNullOrEmpty(description))
                {
                    retVal.Add(enumVal.ToString(), description);
                }
            }
            return retVal;
        }

       
        #endregion

        #region Private Methods

        public static List<FieldInfo> GetFields(Type type)
        {
            lock (FieldCache)
            {
                if (!FieldCache.ContainsKey(type))
                {
                    // Fields come from GetAllFields, so private fields declared on base classes
                    // are included.
                    var fields = type.GetAllFields().Select(field => field).ToList();
                    FieldCache.Add(type, fields);
                }
                return FieldCache[type];
            }
        }

        #endregion

        #region Search Methods


        public static IEnumerable<FieldInfo> GetAllFields(this Type t)
        {
            // Stops the walk up the base chain at object, and at null, which is the base type of
            // interfaces.
            if (t == null || t == typeof(object))
            {
                return Enumerable.Empty<FieldInfo>();
            }
            var flags = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            // DeclaredOnly keeps each level from repeating inherited fields; the type's own fields
            // come first, followed by those of each base in turn.
            return t.GetFields(flags).Concat(t.BaseType.GetAllFields());
        }

        public static Type FindType(string name)
        {
            // An exact Type.Name match wins first.
            if (_garsaliaTypes.TryGetValue(name, out var ret))
            {
                return ret;
            }

            // Falls back to the last segment of a dotted name, so "UI.BusinessLogic.Foo" is looked
            // up as "Foo"; null is returned when neither map has the name.
            var modelName = name.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Last();
            _garsaliaSlimTypeNames.TryGetValue(modelName, out var modelType);
            return modelType;
        }
  

        #endregion
    }
}
