/*
 * Builds the completion entries for a script editor, and the service is itself the observable list
 * the editor shows. The first construction scans, by reflection, the assembly that defines
 * IN_Data. It fills two static caches: one lists the members of each scriptable data type, and one
 * lists the methods, inputs and outputs of each exposed command. CreateCompletionItems asks the
 * language shaper what the code ends with, then fills the list with command names, values for a
 * property, or the members of a command or of a chain of members. A per-instance map from Type to
 * CommandItem is built on demand by CreateMapForCommand and CreateMapForTypedObject, searched by
 * FindElementInMap and dropped by ClearMap.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using UI.BusinessLogic;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Scripting.Interfaces;
using UI.Scripting.Interfaces.Services;
using BrasaVel.Actions;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Logging;

namespace UI.Scripting.Services
{
    /// <summary>
    /// Because the class derives from ObservableCollection, its own contents are the current
    /// completion list. CreateCompletionItems and CreateCompletionItemsForInObjectType both start
    /// with Clear and then refill it.
    /// </summary>
    public class CodeCompletionService : ObservableCollection<ICodeCompletionItem>
    {
        /// <summary>
        /// Passed to the shaper's FormatValue and to the autocomplete lookup, so that values are
        /// formatted and found against this facade.
        /// </summary>
        private readonly IFacade _facade;
        /// <summary>
        /// Maps the command text a script can use to the command's Type. CommandToScriptAttributes
        /// is keyed by Type.Name instead, and CreateMapForCommand translates from one key to the
        /// other.
        /// </summary>
        private readonly Dictionary<string, Type> _allCommands;
        /// <summary>
        /// Static and shared by all instances. It holds one completion item per exposed, non-test
        /// command and is set only by ProcessCommands.
        /// </summary>
        private static List<ICodeCompletionItem> _commandNames;
        /// <summary>
        /// Per instance and created lazily. It reuses one CommandItem per Type until ClearMap sets
        /// it back to null.
        /// </summary>
        private Dictionary<Type, CommandItem> _scriptCommandMap;

        public readonly ILanguageShaper LanguageShaper;

        /// <summary>
        /// For each scriptable data type, holds its visible properties and scriptable methods,
        /// sorted by name. Nested member chains are resolved through this cache by looking up a
        /// member's DataType.
        /// </summary>
        public static Dictionary<Type, List<ScriptAttribute>> InObjectMapToScriptAttribute =
            new Dictionary<Type, List<ScriptAttribute>>();

        /// <summary>
        /// Keyed by the command type's Name with any "IN_" kept. Each list holds the command's
        /// methods, then its inputs, then its outputs, in the order ProcessCommands adds them.
        /// </summary>
        public static Dictionary<string, List<ScriptAttribute>> CommandToScriptAttributes =
            new Dictionary<string, List<ScriptAttribute>>();

        /// <summary>
        /// Both static caches are filled at most once per process. Later instances only copy the
        /// command table and return early.
        /// </summary>
        public CodeCompletionService(IFacade facade, ILanguageShaper shaper)
        {
            _facade = facade;
            LanguageShaper = shaper;
            // The command table comes from ScriptingCommandRepository. An empty table makes
            // CreateCompletionItems return with no items.
            _allCommands = ScriptingCommandRepository.AllCommands;

            // The scan is skipped only when both caches already hold entries. Rescanning when they
            // are filled would call Dictionary.Add with keys that are already present.
            if (InObjectMapToScriptAttribute.Any() && CommandToScriptAttributes.Any()) return;

            // && binds tighter than ||, so a type is kept when it is non-abstract and either
            // assignable to IN_Data (generic or not), or a non-generic ScriptableObject that is
            // not a ScriptableCommand.
            var allScriptingObjectTypes = Assembly.GetAssembly(typeof(IN_Data)).GetTypes().Where(type =>
                    !type.IsAbstract &&
                    (type.IsAssignableTo(typeof(IN_Data)) ||
                     type.IsAssignableTo(typeof(BrasaVel.Data.Base.ScriptableObject)) &&
                     !type.IsAssignableTo(typeof(ScriptableCommand)) && type.GetGenericArguments().Length == 0))
                .ToList();

            foreach (var scriptType in allScriptingObjectTypes)
            {
                // Each property is paired with its Output, Parameter and Deprecated attributes.
                // Through the nested anonymous types, a.a.a.a is the Output attribute, a.a.b is
                // the Parameter attribute and a.c is the Deprecated attribute.
                var scriptProperties = ReflectionHelper.GetProperties(scriptType).Select(property => new
                    { property, a = property.GetCustomAttribute(typeof(OutputAttribute)) as OutputAttribute })
                    .Select(a => new
                    {
                        a, b = a.property.GetCustomAttribute(typeof(ParameterAttribute)) as ParameterAttribute
                    })
                    .Select(a => new
                    {
                        a, c = a.a.property.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute
                    })
                    .Where(a =>
                    {
                        // A property is kept when its Output or Parameter attribute is not hidden,
                        // or when it is marked deprecated at all. For example, a property with a
                        // hidden Output and a visible Parameter still appears.
                        var isVisible = a.a.a.a is {HideFromUi: false} || a.a.b is {HideFromUi: false} ||
                               a.c is not null;

                        return isVisible && (a.a.a.property.CanRead || a.a.a.property.CanWrite);
                    })
                    .Select(a =>
                    {
                        var propertyType = a.a.a.property.PropertyType;
                        var propertyName = a.a.a.property.Name;
                        // The Output description wins over the Parameter description. The result
                        // stays null when neither attribute is present, for instance on a property
                        // that is only deprecated.
                        var propertyDescription = a.a.a.a?.Description ?? a.a.b?.Description;
                        // The entry is classed by whether an Output attribute is present, not by
                        // whether it is visible. A property with a hidden Output and a visible
                        // Parameter is therefore listed as Output.
                        bool isOutputProperty = a.a.a.a is not null;
                        bool isDeprecated = a.c is not null;
                        return new
                        {
                            propertyType, propertyName, propertyDescription, isOutputProperty, isDeprecated
                        };
                    })
                    .ToList();

                InObjectMapToScriptAttribute.Add(scriptType, new List<ScriptAttribute>());
                // Takes back the entry that was just added for scriptType. Its Value list then
                // receives both the property entries and the method entries below.
                var currentScriptAttribute = InObjectMapToScriptAttribute.Last();
                scriptProperties.ForEach(i =>
                {
                    currentScriptAttribute.Value.Add(new ScriptAttribute(i.propertyName, i.propertyName)
                    {
                        AttributeType = i.isOutputProperty
                            ? ScriptAttribute.ScriptAttributeType.Output
                            : ScriptAttribute.ScriptAttributeType.Parameter,
                        DataType = i.propertyType,
                        IsDeprecated = i.isDeprecated,
                        ScriptAttributeDescription = i.propertyDescription
                    });
                });

                // A method is kept when its ScriptableMethod attribute is not hidden or when it is
                // deprecated. Methods without either attribute never reach completion.
                var scriptMethods = ReflectionHelper.GetMethods(scriptType).Select(method =>
                        new {method, a = method.GetCustomAttribute(typeof(ScriptableMethodAttribute)) as ScriptableMethodAttribute})
                    .Select(a => new
                        {a, b = a.method.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute})
                    .Where(a => a.a.a is {HideFromUI: false} || a.b is not null)
                    .Select(a =>
                    {
                        var methodType = a.a.method.ReturnType;
                        // The shaper's EmptyMethod text is appended, so the entry's name is the
                        // method name followed by that language-specific text.
                        var methodName = a.a.method.Name + LanguageShaper.EmptyMethod;
                        var methodDescription = a.a.a?.Description;
                        var methodArguments = a.a.method.GetParameters().ToList();
                        var isDeprecated = a.b is not null;
                        return new
                        {
                            methodType, methodName, methodDescription, methodArguments, isDeprecated
                        };
                    }).ToList();

                scriptMethods.ForEach(i =>
                {
                    currentScriptAttribute.Value.Add(new ScriptAttribute(i.methodName, i.methodName)
                    {
                        AttributeType = ScriptAttribute.ScriptAttributeType.Method,
                        DataType = i.methodType,
                        IsDeprecated = i.isDeprecated,
                        ScriptAttributeDescription = i.methodDescription,
                        MethodArgs = i.methodArguments.Count > 0
                            ? i.methodArguments.Select(a => $"{a.ParameterType.ToString()} {a.Name}")
                                .ToList() // args for method being called
                            : new List<string>()
                    });
                });

                // string.CompareTo compares culture-sensitively, so properties and methods end up
                // mixed in one alphabetical list instead of grouped by kind.
                currentScriptAttribute.Value.Sort((p1, p2) => p1.ScriptAttributeName.CompareTo(p2.ScriptAttributeName));
            }

            // Runs only when the scan above runs, so the command cache is filled after the
            // data-type cache.
            ProcessCommands();
        }

        /// <summary>
        /// Static so that other code can make items without a service instance. The item comes from
        /// IoC, and the description may be null.
        /// </summary>
        public static ICodeCompletionItem GetCompletionItem(string text, string? description)
        {
            var item = IoC.GetInstance<ICodeCompletionItem>();
            item.Text = text;
            item.Description = description;
            return item;
        }

        internal ICodeCompletionItem GetCompletionItemFromService(string text, string description)
        {
            return GetCompletionItem(text, description);
        }

        /// <summary>
        /// Goes through all scripting commands, adds their available inputs and outputs
        /// </summary>
        private void ProcessCommands()
        {
            try
            {
                // Reset on every call, so the command-name list reflects only the latest scan.
                _commandNames = new List<ICodeCompletionItem>();
                foreach (var allCommand in _allCommands.Values)
                {
                    var type = allCommand;
                    var exposeToScripting = type.GetCustomAttribute<ExposeToScripting>();
                    var testAttribute = type.GetCustomAttribute<ScriptTestClass>();
                    var deprecatedAttribute = type.GetCustomAttribute<DeprecatedAttribute>();

                    // A command needs ExposeToScripting or ScriptTestClass. Hidden or deprecated
                    // commands are skipped before their map entry is added, so CreateMapForCommand
                    // and the member branch of CreateCompletionItems find nothing for them.
                    if (exposeToScripting == null && testAttribute == null) continue;
                    if (exposeToScripting is {HideFromUI: true}) continue;
                    if (deprecatedAttribute is not null) continue;
                    
                    var name = type.Name;
                    // Every "IN_" in the type name is removed and EmptyMethod is appended. For
                    // example, IN_Move becomes Move followed by that text. Test-only commands get
                    // the description "TestItem".
                    var commandcodecompletionitem = GetCompletionItem(name.Replace("IN_", "") + LanguageShaper.EmptyMethod,
                        exposeToScripting?.Description ?? "TestItem");

                    //Only add commands that aren't classified as test classes
                    if (testAttribute == null)
                    {
                        _commandNames.Add(commandcodecompletionitem);
                    }

                    //Add Command object to ScriptAttribute mapping
                    CommandToScriptAttributes.Add(name, new List<ScriptAttribute>());
                    // Command types must have distinct Name values. A repeated name makes the Add
                    // above throw, and the catch below then logs and rethrows.
                    var currentScriptCommand = CommandToScriptAttributes.Last();

                    // Methods are kept when their ScriptableMethod attribute is visible, when they
                    // have a Run attribute, or when they are deprecated, and they are sorted by
                    // name. The description comes from ScriptableMethod first, then from Run.
                    var methods = ReflectionHelper.GetMethods(type).Select(method => new
                        {method, a = method.GetCustomAttribute(typeof(ScriptableMethodAttribute)) as ScriptableMethodAttribute})
                        .Select(a => new
                            {a, b = a.method.GetCustomAttribute(typeof(RunAttribute)) as RunAttribute})
                        .Select(a => new
                            {a, c = a.a.method.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute})
                        .Where(a => a.a.a.a is {HideFromUI: false} || a.a.b is not null || a.c is not null).OrderBy(a => a.a.a.method.Name)
                        .Select(a => new
                        {
                            commandCodeCompletionItem = GetCompletionItem(a.a.a.method.Name + LanguageShaper.EmptyMethod,
                                a.a.a.a?.Description ?? a.a.b.Description),
                            hasDeprecatedAttribute = a.c is not null
                        }).ToList();

                    methods.ForEach(m =>
                    {
                        // The description is read back from the completion item built above and
                        // cast to string.
                        currentScriptCommand.Value.Add(new ScriptAttribute(type.Name, m.commandCodeCompletionItem.Text)
                        {
                            AttributeType = ScriptAttribute.ScriptAttributeType.Method,
                            IsDeprecated = m.hasDeprecatedAttribute,
                            ScriptAttributeDescription = (string) m.commandCodeCompletionItem.Description
                        });
                    });

                    // Inputs need an Input attribute and both a getter and a setter. They are
                    // ordered by OrdinalPosition and then by name, so completion follows the
                    // declared positions. HideFromUi is not checked for inputs.
                    var inputs = ReflectionHelper.GetProperties(type).Select(property =>
                            new {property, a = property.GetCustomAttribute(typeof(InputAttribute)) as InputAttribute})
                        .Where(a => a.a is not null && a.property.CanRead && a.property.CanWrite).Select(a =>
                            new
                            {
                                a, b = a.property.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute
                            })
                        .OrderBy(a => a.a.a.OrdinalPosition)
                        .ThenBy(a => a.a.property.Name)
                        .Select(a => new
                        {
                            propertyType = a.a.property.PropertyType,
                            propertyName = a.a.property.Name,
                            propertyDescription = a.a.a?.Description ?? string.Empty,
                            isDeprecated = a.b is not null
                        }).ToList();

                    inputs.ForEach(i =>
                    {
                        currentScriptCommand.Value.Add(new ScriptAttribute(type.Name, i.propertyName)
                        {
                            AttributeType = ScriptAttribute.ScriptAttributeType.Input,
                            DataType = i.propertyType,
                            ScriptAttributeDescription = i.propertyDescription,
                            IsDeprecated = i.isDeprecated
                        });
                    });

                    // Outputs need a visible Output attribute, a getter and no public setter.
                    // GetSetMethod() with no argument returns only a public setter, so a property
                    // with a private setter still counts as an output.
                    var outputs = ReflectionHelper.GetProperties(type).Select(property =>
                            new {property, a = property.GetCustomAttribute(typeof(OutputAttribute)) as OutputAttribute})
                        .Where(a => a.a is {HideFromUi: false} && a.property.CanRead &&
                                    a.property.GetSetMethod() is null).Select(a => new
                        {
                            a, b = a.property.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute
                        })
                        .OrderBy(a => a.a.property.Name)
                        .Select(a => new
                        {
                            propertyType = a.a.property.PropertyType,
                            propertyName = a.a.property.Name,
                            propertyDescription = a.a.a?.Description ?? string.Empty,
                            isDeprecated = a.b is not null
                        })
                        .ToList();

                    outputs.ForEach(o =>
                    {
                        currentScriptCommand.Value.Add(new ScriptAttribute(type.Name, o.propertyName)
                        {
                            AttributeType = ScriptAttribute.ScriptAttributeType.Output,
                            DataType = o.propertyType,
                            ScriptAttributeDescription = o.propertyDescription,
                            IsDeprecated = o.isDeprecated
                        });
                    });
                }
            }
            catch (Exception ex)
            {
                // Any reflection error is logged and wrapped in a new exception. This makes the
                // constructor fail instead of leaving completion half-built without notice.
                LogItFactory.Instance.GetLogger("AvalonEditExtensions")
                    .Error("Unable to parse commands", ex);
                throw new Exception("Unable to parse commands", ex);
            }
        }

        /// <summary>
        /// Create a map of the command and its outputs and inputs
        /// </summary>
        /// <param name="scriptCommand"></param>
        /// <param name="commandItem"></param>
        /// <returns></returns>
        public bool CreateMapForCommand(string scriptCommand, out CommandItem commandItem)
        {
            commandItem = null;
            // A blank name fails at once, with commandItem left null.
            if (string.IsNullOrWhiteSpace(scriptCommand)) return false;

            if (_allCommands.TryGetValue(scriptCommand, out var commandType))
            {
                // The command must also have survived the filters in ProcessCommands. For example,
                // a hidden command that is present in _allCommands still returns false here.
                if (!CommandToScriptAttributes.TryGetValue(commandType.Name, out var _))
                    return false;

                _scriptCommandMap ??= new Dictionary<Type, CommandItem>();
                if (!_scriptCommandMap.TryGetValue(commandType, out commandItem))
                {
                    // The new CommandItem receives this service, and ItemType is set through the
                    // initializer after construction. Later calls for the same type return this
                    // same instance.
                    _scriptCommandMap[commandType] = new CommandItem(this) {ItemType = commandType};
                    commandItem = _scriptCommandMap.Last().Value;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Create a map of the command and its IN_Object Properties
        /// </summary>
        /// <param name="typedObject"></param>
        /// <param name="commandItem"></param>
        public bool CreateMapForTypedObject(string typedObject, out CommandItem commandItem)
        {
            // Unlike the constructor's scan, this filter is fully parenthesised, so
            // ScriptableCommand types are excluded on both branches and generic types are not
            // excluded. Matching uses the simple type Name.
            commandItem = null;
            if (string.IsNullOrWhiteSpace(typedObject)) return false;

            var types = Assembly.GetAssembly(typeof(IN_Data)).GetTypes().Where((type) =>
                    !type.IsAbstract &&
                    ( type.IsAssignableTo(typeof(IN_Data)) || type.IsAssignableTo(typeof(BrasaVel.Data.Base.ScriptableObject)) ) &&
                    !type.IsAssignableTo(typeof(ScriptableCommand)) && type.Name.Equals(typedObject))
                .ToList();

            // Zero matches fail, and so do two same-named types in different namespaces.
            if (types.Count != 1) return false;
            var objectType = types.First();

            // The type must also be present in the data-type cache built by the constructor, or no
            // map entry is made.
            if (InObjectMapToScriptAttribute.TryGetValue(objectType, out var children))
            {
                _scriptCommandMap ??= new Dictionary<Type, CommandItem>();
                if (!_scriptCommandMap.TryGetValue(objectType, out commandItem))
                {
                    _scriptCommandMap[objectType] = new CommandItem(this) {ItemType = objectType};
                    commandItem = _scriptCommandMap.Last().Value;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Puts a file on your disk with the mapping for an item... Just used for debugging map issues
        /// </summary>
        /// <param name="itemType"></param>
        public void OutputDebugInfoForType(Type itemType)
        {
            // The type must already be in the map through one of the CreateMapFor methods.
            // Otherwise the indexer below throws.
            var saveFileService = IoC.Current.Container.GetInstance<ISaveFileService>();
            // ShowDialog returns a nullable bool. Both a cancel (false) and null leave the file
            // unwritten.
            if (saveFileService.ShowDialog() == true)
            {
                using (var sw = new StreamWriter(saveFileService.FileName))
                {
                    var item = _scriptCommandMap[itemType];
                    sw.WriteLine(item.Name);
                    // The root name is written without indent. Each child level is indented three
                    // more spaces than its parent.
                    PrintOutChildren(sw, item, 3);
                }
            }
        }

        /// <summary>
        /// Finds a specific element in the CommandItem Tree (Typed object or Scripting Command)
        /// </summary>
        /// <param name="commandType">Type of the element you are looking for (used to find command item within Map)</param>
        /// <param name="node">If passed, command search will start with this node (I.E. Command.Input.Point, where Input is node, and Point is the nodeName)</param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public CommandItem FindElementInMap(Type commandType, CommandItem node, string nodeName)
        {
            // The start point is node when it is given, and otherwise the map entry for
            // commandType. A given type with no map, or no entry in the map, returns null before
            // any path is walked.
            CommandItem element = null;

            if (commandType != null)
            {
                if (_scriptCommandMap == null) return null;
                if (!_scriptCommandMap.TryGetValue(commandType, out var command)) return null;

                element = command;
            }

            // A blank path returns the start element itself, which is null when commandType is
            // null.
            if (string.IsNullOrWhiteSpace(nodeName)) return element;

            var subItems = nodeName.Split('.').ToList();

            // A start node with no children cannot contain the path, so the method returns null
            // before splitting is used.
            if (node is not null)
            {
                if (!node.Children.Any()) return null;
            }
            else
            {
                if (element is not null && !element.Children.Any()) return null;
            }

            // With more than one segment, the first one is taken to name the start node and is
            // dropped. For example, "Cmd.Input.Point" becomes ["Input","Point"], and a single
            // "Point" is kept and searched among the children.
            if (subItems.Count > 1) subItems.Remove(subItems.First());

            if (!subItems.Any()) return node;
            var currentNode = node ?? element;
            foreach (var listItem in subItems)
            {
                // Each segment must match a child's Name exactly. For example, in
                // ["Input","Point"] the method finds the child "Input" and then its child "Point",
                // and any miss returns null.
                currentNode = currentNode?.Children.FirstOrDefault(c => c.Name.Equals(listItem));
                if (currentNode is null) break;
            }

            return currentNode;
        }

        public void ClearMap()
        {
            // Only the CommandItem map is dropped, while the static caches stay. FindElementInMap
            // returns null for a type until that type is mapped again.
            _scriptCommandMap = null;
        }

        /// <summary>
        /// Walks the children depth-first, writing each name before its own children.
        /// </summary>
        private void PrintOutChildren(StreamWriter sw, CommandItem item, int spaceCount)
        {
            var children = item.Children;
            foreach (var child in children)
            {
                sw.WriteLine(new string(' ', spaceCount) + child.Name);
                if (child.Children.Any()) PrintOutChildren(sw, child, spaceCount + 3);
            }
        }

        /// <summary>
        /// Creates our completion items for our command and properties
        /// </summary>
        /// <param name="code"></param>
        public void CreateCompletionItems(string code, object filterValue = null)
        {
            
            // The list is cleared first, so every early return below leaves it empty. The shaper's
            // checks run in a fixed order: command position, then value position, then member
            // position.
            Clear();
            if (_allCommands == null || _allCommands.Count == 0 || code == null) return;
            var shaper = LanguageShaper;

            string command = null;
            string propertyMatch = null;
            // If ValueCouldGoAtEnd succeeds but its command is not a key of _allCommands, control
            // falls through to the member branch, which overwrites command.
            if (shaper.CommandCouldGoAtEnd(code))
            {
                foreach (var commandName in _commandNames)
                {
                    Add(commandName);
                }
            }
            else if (shaper.ValueCouldGoAtEnd(code, out command, out propertyMatch) && _allCommands.ContainsKey(command))
            {
                // Value position: the shaper supplies the command key and the property name being
                // assigned. The property is matched by exact name among the type's public
                // properties.
                var commandType = _allCommands[command];
                var properties = commandType.GetProperties();
                var property = properties.FirstOrDefault(p => p.Name == propertyMatch);
                if (property == null) return;
                //Get a list of the results for this property incase it exists
#pragma warning disable CS8602 // Dereference of a possibly null reference.
                string prefix = shaper.PrefixForType(property.PropertyType);
#pragma warning restore CS8602 // Dereference of a possibly null reference.
                // Prefix and suffix depend only on the property's type and wrap every suggested
                // value below.
                string suffix = shaper.SuffixForType(property.PropertyType);
                // A bool gets two fixed items formatted by the shaper, and no autocomplete source
                // is consulted.
                if (property.PropertyType == typeof(bool))
                {
                    Add(GetCompletionItem(shaper.FormatValue(_facade, true), "True"));
                    Add(GetCompletionItem(shaper.FormatValue(_facade, false), "False"));
                }
                else
                {
                    List<ICodeCompletionItem> items = null;
                    // filterValue is passed through to narrow the results. A null source adds
                    // nothing, so the list stays empty.
                    var autoCompleteSource = ReflectionHelper.GetAutoCompleteResults(_facade, commandType,
                        propertyMatch, filterValue);

                    if (autoCompleteSource is not null)
                    {
                        items = new List<ICodeCompletionItem>();
                        foreach (AutoCompleteItem items1 in autoCompleteSource)
                        {
                            foreach (ValueDetail items2 in items1)
                            {
                                // Each value becomes prefix + formatted value + suffix, and keeps
                                // the ValueDetail's own description.
                                items.Add(GetCompletionItem($"{prefix}{shaper.FormatValue(_facade, items2.Value)}{suffix}",
                                    items2.Description));
                            }
                        }
                    }
                    if (items is not null)
                    {
                        this.AddRange(items);
                    }
                }
            }
            else if (shaper.MethodOrPropertyCouldGoAtEnd(code, out command))
            {
                //We need to see if user has typed in some of the command.<property>.  We should show input/output that coincides with what they already typed if they typed it in correctly
                if (!CommandToScriptAttributes.TryGetValue(command, out var commandAttributes)) return;

                // Member position: command is matched against CommandToScriptAttributes keys, so
                // it must be the command's type name. outputItems holds the member segments
                // already typed after the command, in chain order.
                List<string> outputItems = GetOrderedOutputProperties(code);

                // With no member typed yet, three groups are listed, each after a header item with
                // an empty description: methods, inputs, then outputs. Deprecated entries are left
                // out, and a header still appears when its group is empty.
                if (!outputItems.Any())
                {
                    // Add headers
                    var item = GetCompletionItem("<MethodHeaderSeparator>", string.Empty);
                    Add(item);
                    foreach (var scriptAttribute in CommandToScriptAttributes[command].Where(a =>
                                 a.AttributeType == ScriptAttribute.ScriptAttributeType.Method && !a.IsDeprecated))
                    {
                        var valueCodeCompletionItem = GetCompletionItem(scriptAttribute.ScriptAttributeName,
                            scriptAttribute.ScriptAttributeDescription);
                        Add(valueCodeCompletionItem);
                    }

                    item = GetCompletionItem("<PropertyHeaderSeparator>", string.Empty);
                    Add(item);
                    foreach (var scriptAttribute1 in CommandToScriptAttributes[command].Where(a =>
                                 a.AttributeType == ScriptAttribute.ScriptAttributeType.Input &&
                                 !a.IsDeprecated))
                    {
                        var valueCodeCompletionItem = GetCompletionItem(scriptAttribute1.ScriptAttributeName,
                            scriptAttribute1.ScriptAttributeDescription);
                        Add(valueCodeCompletionItem);
                    }

                    item = GetCompletionItem("<OutputHeaderSeparator>", string.Empty);
                    Add(item);
                    foreach (var scriptAttribute2 in CommandToScriptAttributes[command].Where(a =>
                                 a.AttributeType == ScriptAttribute.ScriptAttributeType.Output && !a.IsDeprecated))
                    {
                        var valueCodeCompletionItem = GetCompletionItem(scriptAttribute2.ScriptAttributeName,
                            scriptAttribute2.ScriptAttributeDescription);
                        Add(valueCodeCompletionItem);
                    }
                }
                else
                {
                    //Get first output, see next value, get type, get properties from that type, procede until we find them all
                    var scriptAttribute =
                        CommandToScriptAttributes[command].FirstOrDefault(a =>
                            a.ScriptAttributeName == outputItems.First());
                    // The first segment must match an attribute name exactly and carry a DataType,
                    // or no items are shown.
                    if (scriptAttribute?.DataType == null) return;

                    // The first chain element is looked up among the command's attributes by name.
                    // Inputs can also match here, and their DataType is then used to find a nested
                    // object map. A command method also matches when the typed segment ends with
                    // the empty-call suffix, but it carries no DataType, so no items are shown.
                    InObjectMapToScriptAttribute.TryGetValue(scriptAttribute.DataType, out var returnList);

                    //see if we found a ScriptAttribute whose data has these inputs
                    if (returnList == null) return;

                    // The output header is built here but added only when there are items to show.
                    var item = GetCompletionItem("<OutputHeaderSeparator>", string.Empty);
                    if (outputItems.Count > 1)
                    {
                        //Iterate over all outputs in the chain and see if it exists
                        List<ScriptAttribute> attributes = null;
                        // Each lookup searches the members found for the previous segment, starting
                        // from the first level, so only the last segment's members are shown. A
                        // segment missing from its parent's members ends the completion with no
                        // items.
                        for (var idx = 1; idx <= outputItems.Count - 1; idx++)
                        {
                            if (!ObjectPropertiesForType(outputItems[idx], attributes ?? returnList, out attributes)) return;
                        }

                        // A chain whose last type has no members adds nothing, so the list stays
                        // empty.
                        if (attributes != null && attributes.Any())
                        {
                            Clear();
                            Add(item);

                            foreach (var attr in attributes)
                            {
                                var valueCodeCompletionItem = GetCompletionItem(attr.ScriptAttributeName,
                                    attr.ScriptAttributeDescription);
                                Add(valueCodeCompletionItem);
                            }
                        }
                    }
                    else
                    {
                        // With a single segment, outputs and parameters come first under the
                        // output header, then methods under the method header. Each header appears
                        // only when its group is non-empty, and deprecated entries are not
                        // filtered out at this level.
                        var outputsAndParams = returnList.Count(a =>
                            a.AttributeType == ScriptAttribute.ScriptAttributeType.Output ||
                            a.AttributeType == ScriptAttribute.ScriptAttributeType.Parameter);
                        var methods = returnList.Count(a => a.AttributeType == ScriptAttribute.ScriptAttributeType.Method);

                        if (outputsAndParams > 0)
                        {
                            Add(item);
                            foreach (var attr in returnList.Where(a =>
                                         a.AttributeType == ScriptAttribute.ScriptAttributeType.Output ||
                                         a.AttributeType == ScriptAttribute.ScriptAttributeType.Parameter))
                            {
                                var valueCodeCompletionItem = GetCompletionItem(attr.ScriptAttributeName,
                                    attr.ScriptAttributeDescription);
                                Add(valueCodeCompletionItem);
                            }
                        }

                        if (methods > 0)
                        {
                            var valueCodeCompletionItem2 = GetCompletionItem("<MethodHeaderSeparator>", string.Empty);
                            Add(valueCodeCompletionItem2);
                            foreach (var attr in returnList.Where(a =>
                                         a.AttributeType == ScriptAttribute.ScriptAttributeType.Method))
                            {
                                var valueCodeCompletionItem = GetCompletionItem(attr.ScriptAttributeName,
                                    attr.ScriptAttributeDescription);
                                Add(valueCodeCompletionItem);
                            }
                        }
                    }
                }
            }
        }

        public void CreateCompletionItemsForInObjectType(Type inDataType)
        {
            // Lists every live view model whose type is the view-model type matched to inDataType,
            // or assignable to it. Each entry is that view model's toy path, formatted by the
            // shaper.
            Clear();
            // This facade, resolved from the container, supplies the view models, while _facade is
            // still the one passed to FormatValue.
            var facade = IoC.Current.Container.GetInstance<IFacade>();

            Type toyVmType = ObjectFactory.ToyViewModelTypeForDataType(inDataType);

            List<ICodeCompletionItem> items = null;

            items = facade.ViewModelManager.AllToyViewModels.Where(
                    vm => vm.GetType() == toyVmType || vm.GetType().IsAssignableTo(toyVmType))
                .Select(vm => new
                {
                    vm,
                    t = vm.GetToy()
                }).Select(a => GetCompletionItem(
                    LanguageShaper.FormatValue(_facade, a.t.GetPath(false), false) ?? "", string.Empty)).ToList();
            this.AddRange(items);
        }

        #region Helper Methods

        /// <summary>
        /// Finds the first entry in searchList whose name equals attr and returns a copy of the
        /// cached members of its DataType. On failure returnList is empty rather than null. For
        /// example, a segment whose type is not a scriptable data type returns false.
        /// </summary>
        private bool ObjectPropertiesForType(string attr, List<ScriptAttribute> searchList, out List<ScriptAttribute> returnList)
        {
            returnList = new List<ScriptAttribute>();
            var outputType = searchList.FirstOrDefault(i => i.ScriptAttributeName.Equals(attr));
            if (outputType != null)
            {
                InObjectMapToScriptAttribute.TryGetValue(outputType.DataType, out var innerReturnList);
                if (innerReturnList != null)
                {
                    returnList.AddRange(innerReturnList);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The shaper splits the code into property and value pairs and a list of bare segments.
        /// The dictionary's values are added from last to first, then the list is added in order.
        /// For example, if the values enumerate as A, B and the list holds C, D, the result is B,
        /// A, C, D.
        /// </summary>
        private List<string> GetOrderedOutputProperties(string code)
        {
            var outputs = new List<string>();
            var propertyEquals = new Dictionary<string, string>();
            var equalsList = new List<string>();

            //If they started in the center of the string and put an '=' sign in, we need to determine that this is actually the beginning of the equality
            string newCode;
            // newCode is filled by the shaper but is not used here.
            LanguageShaper.GetEqualitySegment(code, propertyEquals, equalsList, out newCode);

            for (var i = propertyEquals.Count - 1; i >= 0; i--)
            {
                outputs.Add(propertyEquals.ElementAt(i).Value);
            }

            for (int i = 0; i <= equalsList.Count - 1; i++)
            {
                outputs.Add(equalsList[i]);
            }

            return outputs;
        }

        #endregion
    }
}
