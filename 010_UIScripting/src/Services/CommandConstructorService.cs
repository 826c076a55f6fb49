/*
 * Builds and serves the constructor-argument hints a script editor shows for a command or data
 * type. On construction it reads the command repository and the script object map once and indexes
 * them. Commands are matched by reflection: properties marked with InputAttribute are paired in
 * ordinal order with the parameters of the preferred public constructor. Data types keep one
 * argument list per usable public constructor. CreateConstructorItems then refills this collection
 * with the list for the name found at the end of the code. Static caches and the lookup helpers
 * are shared by all instances, and the helpers lock each cache while they use it.
 */
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Scripting.Interfaces;
using UI.Scripting.Interfaces.Services;

namespace UI.Scripting.Services;

/// <summary>
/// The service is itself the observable list of arguments, so a view bound to it sees each Clear
/// and Add as a collection change.
/// </summary>
public class CommandConstructorService : ObservableCollection<IConstructorArgument>
{
    #region Fields

    /// <summary>
    /// Command types keyed by name, taken from ScriptingCommandRepository when the service is
    /// constructed and not reloaded afterwards.
    /// </summary>
    private Dictionary<string, Type> _allCommands;
    private List<ICodeCompletionItem> _commandNames;

    /// <summary>
    /// One argument list per command type name; a command is indexed only when at least one input
    /// property matched its constructor.
    /// </summary>
    private Dictionary<string, List<IConstructorArgument>> _argumentsForCommand;
    /// <summary>
    /// One inner list per kept constructor of a data type, in the order
    /// GetConstructorArgumentsForDataTypes returns them.
    /// </summary>
    private Dictionary<string, List<List<IConstructorArgument>>> _argumentsForType;

    private ILanguageShaper _languageShaper;
    /// <summary>
    /// Static and shared by every instance: a type's constructor list is computed once and returned
    /// as the same list object on each later call.
    /// </summary>
    private static readonly GarsaliaThreadSafeDictionary<Type, List<ConstructorInfo>> ConstructorsCache = new();
    /// <summary>
    /// Per type, the input-property lists that matched its preferred constructor; the first entry
    /// comes from the stricter property filter.
    /// </summary>
    private static readonly GarsaliaThreadSafeDictionary<Type, List<List<PropertyInfo>>> ArgumentsCache = new();

    #endregion

    #region Construct

    public CommandConstructorService(ILanguageShaper shaper)
    {
        _languageShaper = shaper;
        _allCommands = ScriptingCommandRepository.AllCommands;

        // Runs the whole indexing pass here, so a failure while reflecting over any type makes the
        // constructor throw.
        ProcessCommands();
    }

    #endregion

    #region Static Properties and Helpers Used By AvalonEditExt

    /// <summary>
    /// Returns the input properties of the type in constructor-parameter order, or an empty list
    /// when nothing matches; a failed match is not cached, so the next call repeats the work.
    /// </summary>
    public static List<PropertyInfo> GetConstructorArguments(Type type)
    {
        lock (ArgumentsCache)
        {
            ConstructorInfo preferredConstructorInfo = null;

            // Parameterless constructors are dropped, and a constructor counts as deprecated only
            // when its DeprecationType is DoNotUse.
            var multiConstructors =
                type.GetConstructors(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                   .Select(c => new { c, args = c.GetParameters() })
                   .Select(c => new { constructor = c, attr = c.c.GetCustomAttribute<MultiConstructorAttribute>() })
                   .Select(a => new
                       { deprecated = a.constructor.c.GetCustomAttribute<DeprecatedAttribute>(), multi = a })
                   .Where(a => a.multi.constructor.args.Length != 0)
                   .Select(a => new
                   {
                       ConstructorType = a.multi.constructor.c,
                       IsDeprecated = a.deprecated != null && a.deprecated.DeprecationType == DeprecationType.DoNotUse,
                       IsMultiConstructor = a.multi.attr != null,
                       IsPreferred = a.multi.attr?.Preferred ?? false,
                       PreferredName = a.multi.attr?.Name
                   })
                   .ToList();

            // A type whose public constructors all take no arguments has nothing to offer as
            // hints.
            if (!multiConstructors.Any())
            {
                return new List<PropertyInfo>();
            }

            // The name of the first non-deprecated constructor that is both a multi-constructor
            // and marked Preferred, or null when there is none.
            string preferredConstructor =
                multiConstructors.FirstOrDefault(c => !c.IsDeprecated && c.IsMultiConstructor && c.IsPreferred)
                   ?.PreferredName;

            if (string.IsNullOrWhiteSpace(preferredConstructor))
            {
                // With no preferred name, the first non-deprecated constructor in reflection order
                // is used.
                preferredConstructorInfo =
                    multiConstructors.FirstOrDefault(c => !c.IsDeprecated)?.ConstructorType;
            }
            else
            {
                // The constructor is looked up again by its MultiConstructor name, so when two
                // constructors share that name, the first non-deprecated one wins.
                preferredConstructorInfo =
                    multiConstructors.Select(c => new
                                          { constructor = c, attr = c.ConstructorType.GetCustomAttribute<MultiConstructorAttribute>() })
                                     .Where(a => a.attr != null && !a.constructor.IsDeprecated &&
                                                 a.attr.Name.Equals(preferredConstructor)).Select(a => a.constructor.ConstructorType)
                                     .FirstOrDefault();
            }

            // The first call for a type filters out deprecated inputs unless they also carry
            // DeprecatedAttributeInConstructor.
            if (!ArgumentsCache.ContainsKey(type))
            {
                if (preferredConstructorInfo == null)
                {
                    // No usable constructor on a type that is not cached yet gives an empty list.
                    return new List<PropertyInfo>();
                }

                // Hidden inputs are removed and the rest are sorted by OrdinalPosition, because
                // the matcher walks the ordinals from zero upward.
                var inputProperties = type.GetProperties()
                   .Where(m => m.GetCustomAttribute<InputAttribute>() != null &&
                               (m.GetCustomAttribute<DeprecatedAttribute>() == null ||
                                m.GetCustomAttribute<DeprecatedAttributeInConstructor>() != null))
                   .Where(m => !m.GetCustomAttribute<InputAttribute>().HideFromUI)
                   .OrderBy(p => p.GetCustomAttribute<InputAttribute>().OrdinalPosition)
                   .ToList();

                bool res = MatchArgsWithConstructor(preferredConstructorInfo,
                    inputProperties,
                    preferredConstructor,
                    out var matchedInputsForFirstConstructor);

                // A type whose inputs do not fit the constructor gives an empty result and stays
                // out of the cache.
                if (!res) 
                { 
                    return new List<PropertyInfo>(); 
                }

                // Put this in first place because we know that its the correct one
                ArgumentsCache.Add(type, new List<List<PropertyInfo>>() { matchedInputsForFirstConstructor });
                return matchedInputsForFirstConstructor;
            }

            // Later calls first retry every cached list against the constructor, which is found
            // again on each call.
            if (ArgumentsCache.TryGetValue(type, out var matchedInputsForNonFirstConstructor))
            {
                // On success the cached list itself is returned, so callers share that list
                // object.
                foreach (var inputList in matchedInputsForNonFirstConstructor)
                {
                    bool resCache = MatchArgsWithConstructor(preferredConstructorInfo,
                        inputList,
                        preferredConstructor,
                        out var matchedInputsForSecondConstructor);

                    if (resCache)
                    {
                        return inputList;
                    }
                }

                // This fallback keeps deprecated inputs too and appends a successful match to the
                // cached lists for the type.
                var inputPropertiesSecond = type.GetProperties()
                   .Where(m => m.GetCustomAttribute<InputAttribute>() != null &&
                               !m.GetCustomAttribute<InputAttribute>().HideFromUI)
                   .OrderBy(p => p.GetCustomAttribute<InputAttribute>().OrdinalPosition)
                   .ToList();

                bool resSecond = MatchArgsWithConstructor(preferredConstructorInfo,
                    inputPropertiesSecond,
                    preferredConstructor,
                    out var matchedInputsForThirdConstructor);

                if (resSecond)
                {
                    matchedInputsForNonFirstConstructor.Add(matchedInputsForThirdConstructor);
                    return matchedInputsForThirdConstructor;
                }
            }

        }

        return new List<PropertyInfo>();
    }

    /// <summary>
    /// Walks ordinal positions from zero alongside the constructor parameters. Example: for a
    /// constructor (double, string) and inputs Length at ordinal 0 of type double and Name at
    /// ordinal 1 of type string, Length binds to parameter 0, Name to parameter 1, index reaches 2
    /// and the result is true with both properties.
    /// </summary>
    private static bool MatchArgsWithConstructor(ConstructorInfo constructor, List<PropertyInfo> inputProps, string preferredConstructor, out List<PropertyInfo> matchedInputs)
    {
        bool matchedAllProperties = false;
        matchedInputs = new List<PropertyInfo>();

        var constructorProps = constructor.GetParameters();

        bool exitCondition = false;
        int ordinalIdx = 0;
        int index = 0;
        do
        {
            // Every parameter has been bound, so the result is whatever the last binding set.
            if (index == constructorProps.Length)
            {
                exitCondition = true;
                continue;
            }

            // All candidate inputs that claim the current ordinal position.
            var properties = inputProps.Where(p => p.GetCustomAttribute<InputAttribute>().OrdinalPosition.Equals(ordinalIdx)).ToList();

            // The first ordinal with no input ends the walk as a success, even when fewer inputs
            // than parameters have been bound.
            if (properties.Count == 0) { matchedAllProperties = true; break; }

            var multiCInputs = properties.Where(p => !string.IsNullOrWhiteSpace(p.GetCustomAttribute<InputAttribute>().Constructor)).ToList();
            // Several inputs may share an ordinal only when each names a constructor; otherwise
            // the walk stops and keeps the result from the previous ordinal, which is false at
            // ordinal zero.
            if (properties.Count > 1 && properties.Count != multiCInputs.Count)
            {
                exitCondition = true;
                continue;
            }

            int ordinalAtStart = ordinalIdx;
            for (int j = 0; j < properties.Count; j++)
            {
                var type = properties[j].PropertyType;
                // A parameter of a base or interface type accepts a property of a derived or
                // implementing type.
                matchedAllProperties = constructorProps[index].ParameterType.IsAssignableFrom(type);

                if (matchedAllProperties)
                {
                    matchedInputs.Add(properties[j]);
                    ordinalIdx++;
                    index++;
                    break;
                }
                else
                {
                    // On a plain constructor, an input that does not fit and is not deprecated
                    // ends the walk and drops everything bound so far.
                    if (properties[j].GetCustomAttribute<DeprecatedAttribute>() == null && constructor.GetCustomAttribute<MultiConstructorAttribute>() == null)
                    {
                        exitCondition = true;
                        matchedInputs.Clear();
                    }
                    else
                    {
                        // A deprecated input that does not fit is skipped by moving to the next
                        // ordinal without binding a parameter.
                        if (properties[j].GetCustomAttribute<DeprecatedAttribute>() != null)
                        {
                            ordinalIdx++;
                        }
                        else
                        {
                            var multiCInput = properties[j].GetCustomAttribute<InputAttribute>();
                            if (string.IsNullOrWhiteSpace(multiCInput.Constructor))
                            {
                                exitCondition = true;
                                matchedInputs.Clear();
                            }
                            else
                            {
                                // An input that names the preferred constructor must fit it; an
                                // input for another constructor is passed over. Example: at
                                // ordinal 1, Width for constructor A with type int is skipped when
                                // B is preferred, and Name for B with type string binds.
                                if (multiCInput.Constructor.Equals(preferredConstructor))
                                {
                                    exitCondition = true;
                                    matchedInputs.Clear();
                                }
                            }
                        }
                    }
                }
            }

            // When every input at this ordinal was passed over, move on to the next ordinal.
            if (!exitCondition && ordinalIdx == ordinalAtStart)
            {
                ordinalIdx++;
            }

        } while (!exitCondition);

        // The result is true only if the final binding or the ordinal-gap check set it; an early
        // stop at ordinal zero leaves it false.
        return matchedAllProperties;
    }

    /// <summary>
    /// Lists the public constructors of a data type that take arguments, leaving out any whose
    /// parameters are all IToyViewModel types.
    /// </summary>
    public static List<ConstructorInfo> GetConstructorArgumentsForDataTypes(Type type)
    {
        lock (ConstructorsCache)
        {
            if (!ConstructorsCache.ContainsKey(type))
            {
                var constructors =
            type.GetConstructors(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public)
                .Select(prop => new { prop, args = prop.GetParameters() })
                .Where(a => a.args.Length > 0).Select(a => a.prop).ToList();

                List<ConstructorInfo> cTorsToRemove = new List<ConstructorInfo>();
                foreach (var constructor in constructors)
                {
                    // Counts the parameters that accept an IToyViewModel. When that count equals
                    // the parameter count, the constructor is marked for removal.
                    var cArgs = constructor.GetParameters().ToList().Where(pm => typeof(IToyViewModel).IsAssignableFrom(pm.ParameterType)).ToList();

                    if (cArgs.Count == constructor.GetParameters().Length)
                    {
                        cTorsToRemove.Add(constructor);
                    }
                }

                if (constructors.Any() && cTorsToRemove.Any())
                {
                    constructors.RemoveAll(c => cTorsToRemove.Contains(c));

                }

                // Only a non-empty result is cached, so a type with no usable constructor is
                // scanned again on each call.
                if (constructors.Any())
                {
                    ConstructorsCache[type] = constructors;

                    return ConstructorsCache[type];
                }

            }
            else
            {
                return ConstructorsCache[type];
            }
        }


        return new List<ConstructorInfo>();
    }

    /// <summary>
    /// Creates a new argument object from the IoC container on each call and fills it from the
    /// given values.
    /// </summary>
    private static IConstructorArgument GetConstructorArgument(string argumentName, string argumentDescription, int argIndex = 0, Type itemType = null, bool isRequired = false, string defaultValue = "", int filterArgIndex = -1)
    {
        var arg = IoC.GetInstance<IConstructorArgument>();
        arg.ArgumentName = argumentName;
        arg.ArgumentDescription = argumentDescription;
        arg.ArgumentIndex = argIndex;
        arg.ArgumentType = itemType;
        arg.IsRequired = isRequired;
        // A blank or whitespace default is stored as null, so consumers can treat null as "no
        // default".
        arg.DefaultValue = string.IsNullOrWhiteSpace(defaultValue) ? null : defaultValue;
        arg.FilterArgIndex = filterArgIndex;
        return arg;
    }

    public string CommandUnderConstruction { get; set; }
    public int ConstructorCount { get; set; }
    public IList<object> FormattedText { get; set; }
    public string TargetArgument { get; set; }
    public IList<object> TargetArgumentDescription { get; set; }
    public double PopupPlacement { get; set; }

    public static bool VerboseMode { get; set; }

    #endregion

    #region Index and process Command Arguments

    /// <summary>
    /// Fills both indexes from scratch; any exception is logged and wrapped, so the service cannot
    /// be created with a partial index.
    /// </summary>
    private void ProcessCommands()
    {
        try
        {
            _commandNames = new List<ICodeCompletionItem>();
            _argumentsForCommand = new Dictionary<string, List<IConstructorArgument>>();
            _argumentsForType = new Dictionary<string, List<List<IConstructorArgument>>>();

            foreach (Type type in _allCommands.Values)
            {
                var a = GetConstructorArguments(type)
                    .Select(constructorArgument => new { constructorArgument, attr = constructorArgument.GetCustomAttribute(typeof(InputAttribute)) as InputAttribute })
                    .Where(a => a.attr != null)
                    .Select(a => GetConstructorArgument(a.constructorArgument.Name, a.attr.Description, a.attr.OrdinalPosition, a.constructorArgument.PropertyType, a.attr.IsRequired, a.attr.DefaultValue, a.attr.FilterArgIndex))
                    .ToList();

                if (a.Any())
                {
                    // Dictionary.Add throws when two command types share a simple name, and that
                    // exception is handled by the catch below.
                    _argumentsForCommand.Add(type.Name, a);
                }
            }

            // iterate over the object map to get the arguments for all of the registered 
            // SWtoY API data types.
            foreach (var t in CodeCompletionService.InObjectMapToScriptAttribute.Keys)
            {
                // The constructor list comes from the static cache, so this call and the one below
                // see the same constructors in the same order and the two results line up by
                // position.
                var constructorArguments = GetConstructorArgumentsForDataTypes(t)
                    .Select(constructorArgument => new
                    {
                        Name = t.Name,
                        cArgs = constructorArgument.GetParameters()
                            .GroupBy(cArg => cArg, cArg => cArg.ParameterType)
                            .Select(sub => new
                            {
                                Key = sub.Key,
                                p = (from pType in sub
                                     select pType)
                            })
                    })
                    .ToList();

                // Parameter names within one constructor are distinct, so each group holds one
                // name and the flattened list runs parallel to the type list.
                var argNames = GetConstructorArgumentsForDataTypes(t)
                    .Select(constructorArgument => new
                    {
                        Name = t.Name,
                        argNames = constructorArgument.GetParameters()
                            .GroupBy(cArg => cArg.Name, cArg => cArg.Name)
                            .Select(sub1 => new
                            {
                                argName = (from pName in sub1
                                           select pName)
                            })
                    })
                    .ToList();

                if (constructorArguments.Any())
                {
                    for (int i = 0; i < constructorArguments.Count; i++)
                    {
                        var ctorClsName = constructorArguments[i];
                        var ctorArgNames = argNames[i];

                        List<Type> argTypes = new List<Type>();
                        List<string> ctorArgNamesLst = new List<string>();

                        // Every group is kept, so the argument list follows the types of all
                        // parameters in order.
                        foreach (var cargs in ctorClsName.cArgs)
                        {
                            argTypes.AddRange((from d in cargs.p select d).ToList());
                        }

                        foreach (var argName in ctorArgNames.argNames)
                        {
                            ctorArgNamesLst.AddRange((from d in argName.argName select d).ToList());
                        }

                        List<IConstructorArgument> constructorArgsForCurrentCtor = new List<IConstructorArgument>();
                        for(int ptype = 0; ptype < argTypes.Count; ptype++)
                        {
                            // Data-type arguments get no description and no ordinal position, and
                            // every one is marked required.
                            var constructorArg = GetConstructorArgument(ctorArgNamesLst[ptype], null, -1, argTypes[ptype], true, "", -1);
                            constructorArgsForCurrentCtor.Add(constructorArg);
                        }

                        if (constructorArgsForCurrentCtor.Any())
                        {
                            // The first constructor replaces any entry already stored under that
                            // simple name, and later constructors append to it.
                            if (i == 0)
                            {
                                _argumentsForType[ctorClsName.Name] = new List<List<IConstructorArgument>> { constructorArgsForCurrentCtor };
                            }
                            else
                            {
                                _argumentsForType[ctorClsName.Name].Add(constructorArgsForCurrentCtor);
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The original exception is logged under the editor-extensions logger and rethrown as
            // the inner exception.
            LogItFactory.Instance.GetLogger("AvalonEditExtensions").Error("Unable to parse command constructor", ex);
            throw new Exception("Unable to parse command constructor", ex);
        }
    }

    /// <summary>
    /// Refills the collection with the argument hints for the command or type named at the end of
    /// the code; constructorIndex picks among several constructors of a data type.
    /// </summary>
    public void CreateConstructorItems(string code, int constructorIndex = 0)
    {
        // Clears first, so every early return leaves an empty collection.
        Clear();

        if (_allCommands == null || _allCommands.Count == 0 || code == null)
        {
            return;
        }

        // The language shaper decides whether the end of the code is a spot where method arguments
        // can go, and gives the name found there.
        if (_languageShaper.MethodArgumentsCouldGoAtEnd(code, out string cmdname))
        {
            var cmd = cmdname;
            if (_argumentsForCommand.TryGetValue(cmd, out var constructorArgs))
            {
                for (int i = 0; i < _argumentsForCommand[cmd].Count; i++)
                {
                    Add(_argumentsForCommand[cmd][i]);
                }
                // A command always exposes a single argument list.
                ConstructorCount = 1;
            }
            else
            {
                if (_argumentsForType.TryGetValue(cmd, out var constructorArgs1))
                {
                    // The count is set even when the requested index is out of range, so a caller
                    // can still step through the available constructors.
                    ConstructorCount = _argumentsForType[cmd].Count;
                    if (ConstructorCount == 1)
                    {
                        for (int i = 0; i < _argumentsForType[cmd][0].Count; i++)
                        {
                            Add(_argumentsForType[cmd][0][i]);
                        }
                    }
                    else if (ConstructorCount > 1)
                    {
                        // An index past the last constructor adds nothing. Example: with 3
                        // constructors, index 2 fills from the third and index 3 leaves the list
                        // empty.
                        if (constructorIndex <= (ConstructorCount - 1))
                        {
                            for (int i = 0; i < _argumentsForType[cmd][constructorIndex].Count; i++)
                            {
                                Add(_argumentsForType[cmd][constructorIndex][i]);
                            }
                        }
                    }
                }
            }

            // Set whenever the shaper finds a name, even if neither index knows it;
            // ConstructorCount then keeps its earlier value.
            CommandUnderConstruction = cmd;
        }
    }

    /// <summary>
    /// Builds a single argument from one property with the same mapping the command index uses, or
    /// returns null when the property has no InputAttribute.
    /// </summary>
    public IConstructorArgument ConstructorArgumentFromProperty(PropertyInfo prop)
    {
        var attr = prop.GetCustomAttribute<InputAttribute>();
        if (attr == null)
        {
            return null;
        }

        return GetConstructorArgument(prop.Name, attr.Description, attr.OrdinalPosition, prop.PropertyType, attr.IsRequired, attr.DefaultValue, attr.FilterArgIndex);
    }
    #endregion
}
