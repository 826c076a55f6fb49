/*
 * Turns one scripted automation command into argument data for the UI, using a Prism event round
 * trip. InitHelper subscribes to AutomationParamsEvent, and each payload's CommandString is parsed
 * against the script-exposed command types. The result is written back onto the same payload: the
 * command type, per-argument text values, converted native values, input attributes and the
 * command's visible output properties. The filled payload is then published as
 * AutomationDataTransferred. ShutDown releases the subscription, and the event aggregator is
 * resolved lazily from the IoC container.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Logging;
using Prism.Events;
using UI.BusinessLogic;
using UI.BusinessLogic.Scripting;
using UI.Injection;

namespace UI.Scripting.Services
{
    public class AutomationHelper
    {
        /// <summary>
        /// Cached on first access by Aggregator, so the container is queried once per process.
        /// </summary>
        private static IEventAggregator _aggregator;
        /// <summary>
        /// Holds the AutomationParamsEvent subscription so ShutDown can dispose it; stays null
        /// until InitHelper runs.
        /// </summary>
        private static IDisposable _argParserToken;

        private static IEventAggregator Aggregator =>
            _aggregator ?? (_aggregator = IoC.Current.Container.GetInstance<IEventAggregator>());

        /// <summary>
        /// Must run before any AutomationParamsEvent is published, or those payloads are never
        /// parsed and no AutomationDataTransferred reply follows.
        /// </summary>
        public static void InitHelper()
        {
            _argParserToken = Aggregator.GetEvent<AutomationParamsEvent>()
                .Subscribe(dataObject =>
                {
                    ParseScriptLine(dataObject);
                });
        }

        /// <summary>
        /// Fills the payload in place and republishes the same instance, so subscribers to
        /// AutomationDataTransferred see the parsed fields on the object they originally sent.
        /// </summary>
        private static void ParseScriptLine(IAutomationParameters dataObject)
        {
            // ReturnedValues may be null here, when no line held an IN_ call; the other outputs
            // are then empty lists or dictionaries.
            var args = GetInputArgumentValues(dataObject.CommandString, out var attributes,
                out var parameterNames, out var nativeValues, out var commandType);
            dataObject.CommandType = commandType;
            dataObject.AttributesList = attributes;
            dataObject.AttributesNames = parameterNames;
            dataObject.ReturnedValues = args;
            dataObject.NativeValues = nativeValues;
            // When no command was matched, commandType is null and the output list is empty.
            var outputNames = ScriptCommandOutputProperties(commandType?.Name);
            dataObject.OutputNames = outputNames;
            Aggregator.GetEvent<AutomationDataTransferred>().Publish(dataObject);
        }

        /// <summary>
        /// Returns argument text keyed by constructor-argument name. nativeValues holds typed
        /// values for strings, bools, ints, doubles, enums and lists, but not vectors or "none".
        /// iTypes and iTypeNames list the input attributes of the arguments actually parsed.
        /// Arguments skipped after parsing stopped get a null value and appear in neither list.
        /// </summary>
        private static Dictionary<string, string> GetInputArgumentValues(string scriptText,
            out List<InputAttribute> iTypes, out List<string> iTypeNames, out Dictionary<string, object> nativeValues,
            out Type cType)
        {
            var values = new Dictionary<string, string>();
            iTypes = new List<InputAttribute>();
            iTypeNames = new List<string>();
            nativeValues = new Dictionary<string, object>();
            cType = null;

            // A command call is any IN_ identifier directly followed by "("; the matched
            // identifier must equal a command type's Name, prefix included.
            var regionRegex = new Regex(@"IN_\w+\(");
            string matchedCommandString = null;
            // In multi-line text only the first line containing an IN_ call is used, with "\n" put
            // back because the argument end is found by searching for ")\n".
            if (IsMultiLineInput(scriptText))
            {
                var lines = scriptText.Split(new[] { '\n' });
                foreach (var scr in lines)
                {
                    var match = regionRegex.IsMatch(scr);
                    if (match)
                    {
                        matchedCommandString = scr + "\n";
                        break;
                    }
                }
            }
            else
            {
                matchedCommandString = scriptText;
            }

            // A blank input, or multi-line text with no IN_ line, yields null rather than an empty
            // dictionary.
            if (string.IsNullOrWhiteSpace(matchedCommandString))
            {
                return null;
            }

            if (regionRegex.IsMatch(matchedCommandString))
            {
                var matches = regionRegex.Matches(matchedCommandString);
                // Once cleared, every later constructor argument is recorded with a null value
                // instead of being parsed.
                var needsParameters = true;
                foreach (Match m in matches)
                {
                    // Drops the trailing "(" so commandMatch is the bare name, e.g. "IN_Foo".
                    var commandMatch = m.Value.Remove(m.Value.LastIndexOf('('), 1);
                    // For "IN_Foo(1, 'a')\n", the name starts at 0, so startInd is 0 + 6 + 1 = 7,
                    // the first character after "(".
                    var startInd = matchedCommandString.IndexOf(commandMatch) + commandMatch.Length + 1;
                    // An empty call such as "IN_Foo()" marks every argument as having no value.
                    if (matchedCommandString.Substring(matchedCommandString.IndexOf(commandMatch) + commandMatch.Length,
                            2)
                        .Equals("()"))
                    {
                        needsParameters = false;
                    }

                    var endInd = -1;
                    // The argument span ends at the first ")\n" or ")\"\n". For "IN_Foo(1, 'a')\n"
                    // that is index 13, so endInd is 14 and strArgs is "1, 'a')", keeping the
                    // closing parenthesis.
                    if (matchedCommandString.Contains(")\n"))
                    {
                        endInd = matchedCommandString.IndexOf(")\n") + 1;
                    }
                    else if (matchedCommandString.Contains(")\"\n"))
                    {
                        endInd = matchedCommandString.IndexOf(")\"\n") + 1;
                    }

                    // Text without a terminating ")\n", such as a single line with no trailing
                    // newline, gives endInd -1. The match is skipped, and an empty dictionary is
                    // returned.
                    if (endInd <= startInd)
                    {
                        continue;
                    }

                    var strArgs = matchedCommandString.Substring(startInd, endInd - startInd);
                    // Finds the command type whose Name equals the call name, among repository
                    // commands marked ExposeToScripting and not hidden from the UI.
                    var command = ScriptingCommandRepository.AllCommands.Values
                        .Select(command => new
                            {
                                command,
                                metaClass = Attribute.GetCustomAttribute(command, typeof(ExposeToScripting)) as ExposeToScripting
                            })
                        .Where(a => a.metaClass != null && !a.metaClass.HideFromUI)
                        .Where(a => a.command.Name.Equals(commandMatch))
                        .Select(a => new { SCType = a.command })
                        .FirstOrDefault();
                    if (command == null)
                    {
                        continue;
                    }
                    // Arguments are walked in the order the constructor service returns them,
                    // which must match their order in the script text.
                    var argTypes = CommandConstructorService.GetConstructorArguments(command.SCType);
                    cType = command.SCType;
                    for (var i = 0; i < argTypes.Count; i++)
                    {
                        var foundList = false;
                        var info = argTypes[i];
                        if (!needsParameters)
                        {
                            values.Add(info.Name, null);
                            continue;
                        }
                        // The argument's InputAttribute picks the parsing rule: quoted string,
                        // bracketed list, vector, or plain comma-separated value.
                        var iType = info.GetCustomAttribute<InputAttribute>();
                        string parsedStr = null;

                        // if multi-select list construct
                        if (iType is ListToStringInputAttribute)
                        {
                            // Matches the first single- or double-quoted string, allowing
                            // backslash-escaped characters inside it.
                            regionRegex = new Regex("([\"'])(?:(?=(\\\\?))\\2.)*?\\1");
                            var stringMatches = regionRegex.Matches(strArgs);
                            if (stringMatches.Count > 0)
                            {
                                // "\"a;b\", 3)" gives the value a;b with every quote removed. The
                                // quoted text itself stays as parsedStr so its position can be
                                // found.
                                var valueStr = $"{stringMatches[0]}".Replace("'", "\"")
                                    .Replace("\"", string.Empty);
                                parsedStr = $"{stringMatches[0]}";
                                values.Add(info.Name, valueStr);
                                nativeValues.Add(info.Name, valueStr);
                                // endInd sits just past the quoted string, so the Substring(endInd
                                // + 1) below also skips the comma after it.
                                startInd = strArgs.IndexOf(parsedStr);
                                endInd = startInd + parsedStr.Length;
                                if (!strArgs.Contains(","))
                                {
                                    needsParameters = false;
                                }

                                foundList = true;
                            }
                        }
                        else if (iType is CADSelectionListInputAttribute || iType is ListInputAttribute ||
                                 iType is ViewModelSingleBucketInputAttribute ||
                                 (iType is BucketInputAttribute && !(iType is BucketSingleInputAttribute) &&
                                  !(iType is ConstructionFromViewModelBucketSingleInputAttribute)))
                        {
                            // if CAD selection list or List<> construct
                            regionRegex = new Regex("\\[([^\\]]+)]");
                            var stringMatches = regionRegex.Matches(strArgs);
                            // A list needs two bracket groups, the element type then the values.
                            // In "List[str](['a','b']), 5)" they are "[str]" and "['a','b']".
                            if (stringMatches.Count > 1)
                            {
                                var listStr = stringMatches[1].Value.Replace("'", "\"");
                                // With the example above, valueStr is List[str](["a","b"]) and
                                // parsedStr is the original List[str](['a','b']), 20 characters.
                                var valueStr = $"List{stringMatches[0]}({listStr})";
                                parsedStr = $"List{stringMatches[0]}({stringMatches[1].Value})";
                                // valueStr is always built as "List" plus the first bracket group,
                                // so it passes CreateNativeListValue's "List[" check.
                                var matchedNativeValue = CreateNativeListValue(valueStr, info);
                                values.Add(info.Name, valueStr);
                                var afterListArgsStr =
                                    strArgs.Substring(parsedStr.Length);
                                // Only text after the list is checked, so commas inside the list
                                // do not count as further arguments.
                                var hasMoreArgs = afterListArgsStr.Contains(",");
                                if (parsedStr.Contains(".Run("))
                                {
                                    // list from bucket view logic
                                    parsedStr = parsedStr.Replace(").Run(", string.Empty);
                                    startInd = strArgs.IndexOf(parsedStr);
                                    endInd = startInd + parsedStr.Length;
                                }
                                else if (!hasMoreArgs)
                                {
                                    // last list arg so end of text stream
                                    startInd = strArgs.IndexOf(parsedStr);
                                    endInd = startInd + parsedStr.Length;
                                    needsParameters = false;
                                }
                                else
                                {
                                    // For the example, parsedStr is at 0, so endInd is 21.
                                    // Substring(22).Trim() then leaves "5)" for the next argument.
                                    startInd = strArgs.IndexOf(parsedStr);
                                    endInd = startInd + parsedStr.Length + 1;
                                }

                                nativeValues.Add(info.Name, matchedNativeValue);
                                foundList = true;
                            }
                        }
                        else if (iType is VectorInputAttribute vType)
                        {
                            // set up regex to find the vector components inside the parentheses
                            regionRegex = new Regex(@"\(-?([0-9].+[[0-9]?(?:,\s*[0-9].+[[0-9]?)*)\)");
                            // The prefix chosen from VectorType is joined to the first
                            // parenthesised numeric group to form the argument text.
                            var stringMatches = regionRegex.Matches(strArgs);
                            if (stringMatches.Count > 0)
                            {
                                // Vector text goes only into values; because foundList is set, no
                                // native value is produced for it.
                                if (vType.VectorType == VectorType.XYZ)
                                {
                                    parsedStr = $"IN_NVector{stringMatches[0].Value}";
                                }
                                else if (vType.VectorType == VectorType.Normalized)
                                {
                                    parsedStr = $"IN_UnitVector{stringMatches[0].Value}";
                                }
                                if (parsedStr.Contains(".Run("))
                                {
                                    parsedStr = parsedStr.Replace(").Run(", string.Empty);
                                    startInd = strArgs.IndexOf(parsedStr);
                                    endInd = startInd + parsedStr.Length;
                                }
                                else if (parsedStr.EndsWith(")") && parsedStr.IndexOf(',') == -1)
                                {
                                    // last arg so end of text stream
                                    parsedStr = parsedStr.Replace(")", string.Empty);
                                    startInd = strArgs.IndexOf(parsedStr);
                                    endInd = startInd + parsedStr.Length;
                                    needsParameters = false;
                                }
                                else
                                {
                                    startInd = strArgs.IndexOf(parsedStr);
                                    endInd = startInd + parsedStr.Length + 1;
                                }
                                // startInd is taken from the final parsedStr before endInd is
                                // derived from it.
                                startInd = strArgs.IndexOf(parsedStr);
                                if (!string.IsNullOrWhiteSpace(parsedStr))
                                {
                                    // Vector arguments are added to iTypes and iTypeNames here,
                                    // and the adds after the loop body skip them.
                                    values.Add(info.Name, parsedStr);
                                    iTypes.Add(iType);
                                    iTypeNames.Add(info.Name);
                                }
                                foundList = true;
                            }
                        }
                        else
                        {
                            endInd = strArgs.IndexOf(',');
                        }

                        // if not a list or multi-select list
                        if (!foundList)
                        {
                            // The plain rule takes everything up to the next comma, trimmed and
                            // with quotes removed.
                            endInd = strArgs.IndexOf(',');
                            if (endInd >= 0)
                            {
                                parsedStr = strArgs.Substring(0, endInd).Trim().Replace("'", string.Empty)
                                    .Replace("\"", string.Empty);
                            }
                            else
                            {
                                // With no comma left, this is the final argument, and the last
                                // character, the call's ")", is cut off. "'a')" becomes a.
                                parsedStr = strArgs.Substring(0, strArgs.Length - 1).Replace("'", string.Empty)
                                    .Replace("\"", string.Empty);
                                needsParameters = false;
                            }

                            if (parsedStr.Contains(".Run("))
                            {
                                parsedStr = parsedStr.Replace(").Run(", string.Empty);
                            }

                            // A value still ending in ")" with no comma is also treated as the
                            // final argument.
                            if (parsedStr.EndsWith(")") && parsedStr.IndexOf(',') == -1)
                            {
                                // last arg so end of text stream
                                parsedStr = parsedStr.Replace(")", string.Empty);
                                needsParameters = false;
                            }
                            values.Add(info.Name, parsedStr);
                        }

                        // do not send Nones to native values list
                        if (!foundList && !parsedStr.ToLower().Equals("none"))
                        {
                            if (iType is EnumInputAttribute enumType)
                            {
                                // Parsing then taking the name normalises the text to the enum
                                // member's declared name.
                                var intVal = Enum.Parse(enumType.EnumType, parsedStr);
                                nativeValues.Add(info.Name, Enum.GetName(enumType.EnumType, intVal));
                            }
                            else if (info.PropertyType == typeof(string))
                            {
                                nativeValues.Add(info.Name, parsedStr);
                            }
                            else if (info.PropertyType == typeof(bool))
                            {
                                nativeValues.Add(info.Name, Convert.ToBoolean(parsedStr));
                            }
                            else if (info.PropertyType == typeof(int))
                            {
                                // The value is read as a 64-bit integer and then narrowed with an
                                // unchecked cast.
                                nativeValues.Add(info.Name, (int)Convert.ToInt64(parsedStr));
                            }
                            else if (info.PropertyType == typeof(double))
                            {
                                nativeValues.Add(info.Name, Convert.ToDouble(parsedStr));
                            }
                        }

                        // Advances past the consumed argument and its separator so the next
                        // argument starts at index 0.
                        strArgs = strArgs.Substring(endInd + 1).Trim();
                        // Vectors with parsed text were already added to both lists in their
                        // branch, so they are left out here.
                        if (!(iType is VectorInputAttribute && foundList && !string.IsNullOrWhiteSpace(parsedStr)))
                        {
                            iTypes.Add(iType);
                            iTypeNames.Add(info.Name);
                        }
                    }
                }

                return values;
            }

            return null;
        }
        /// <summary>
        /// Scans the assembly that defines ScriptableCommand for non-abstract types with this exact
        /// name. It collects their public instance properties marked with a visible
        /// OutputAttribute, keyed by property name. A null or unknown name gives an empty
        /// dictionary.
        /// </summary>
        public static Dictionary<string, OutputAttribute> ScriptCommandOutputProperties(string commandName)
        {
            var outputNames = new Dictionary<string, OutputAttribute>();
            Assembly.GetAssembly(typeof(ScriptableCommand)).GetTypes()
                .Where(type => !type.IsAbstract && type.Name.Equals(commandName))
                .SelectMany(type => type.GetProperties(BindingFlags.Public | BindingFlags.Instance),
                    (type, property) => new { type, property })
                .Select(a => new { a, attr = Attribute.GetCustomAttribute(a.property, typeof(OutputAttribute)) as OutputAttribute })
                .Where(a => a.attr != null && !a.attr.HideFromUi)
                .Select(a => new { Name = a.a.type.Name, header = a.a.property.Name, valueType = a.attr.OutputType, CommandOutputAttribute = a.attr })
                .ForEach(oa => outputNames.Add(oa.header, oa.CommandOutputAttribute));
            return outputNames;
        }
        /// <summary>
        /// True only when more than two lines are non-blank; one or two non-blank lines are parsed
        /// as a single command string.
        /// </summary>
        private static bool IsMultiLineInput(string scriptText)
        {
            if (!scriptText.Contains("\n"))
            {
                return false;
            }

            var lines = scriptText.Split(new[] { '\n' });
            var lineString = new List<string>();
            for (var i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim().Length == 0)
                {
                    continue;
                }

                lineString.Add(lines[1]);
            }

            if (lineString.Count > 2)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Builds a List of the property's first generic argument type, so the property must be a
        /// generic type. Only string elements are filled; other element types return an empty list.
        /// </summary>
        private static IList CreateNativeListValue(string argValue, PropertyInfo propInfo)
        {
            if (!argValue.StartsWith("List["))
            {
                return null;
            }

            // For List[str](["a","b"]), the text after "List[" has its "[" at 5, so firstBrace is
            // 7. startInd becomes 12, skipping "[" and the opening quote.
            var firstBrace = argValue.Substring("List[".Length).IndexOf('[') + 2;
            var startInd = "List[".Length + firstBrace;
            // The first "]" after startInd is at 18, so endInd is 17, dropping the closing quote.
            // The slice is a","b.
            var endInd = argValue.IndexOf("]", "List[".Length + firstBrace) - 1;

            var parsedStr = argValue.Substring(startInd, endInd - startInd);
            var splitList = parsedStr.Split(',');
            var argList = (IList)Activator.CreateInstance(
                typeof(List<>).MakeGenericType(
                    propInfo.PropertyType.GenericTypeArguments[0]));

            // Splitting a","b on commas and trimming quotes yields the entries a and b.
            if (propInfo.PropertyType.GenericTypeArguments[0] == typeof(string))
            {
                foreach (var entry in splitList)
                {
                    argList.Add(entry.Trim().Trim('"'));
                }
            }

            return argList;
        }
        /// <summary>
        /// Safe to call without InitHelper, since a null token is skipped.
        /// </summary>
        public static void ShutDown()
        {
            _argParserToken?.Dispose();
        }
    }
}
