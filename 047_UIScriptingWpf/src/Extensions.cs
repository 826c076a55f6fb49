/*
 * Provides extension helpers for a WPF scripting editor. The main helper finds an IN_ command call
 * in script text and matches it to a scriptable command type. It then splits the call's argument
 * text into one value per constructor input property, choosing how to cut each value from that
 * property's input attribute. Other helpers map script variables to completion items, resolve
 * services by type from a service provider, and convert rectangles, sizes and points between
 * device-independent units and device pixels.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using System.Windows;
using System.Windows.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Scripting.Services;
using UI.Scripting.Shapers;

namespace UI.Scripting.Wpf
{
    public static class Extensions
    {
        #region Scripting

        /// <summary>
        /// Midpoint of the rectangle; for Rect(10, 20, 100, 40) this is (60, 40).
        /// </summary>
        public static System.Windows.Point Center(this Rect rect)
        {
            return new System.Windows.Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }

        /// <summary>
        /// Returns one argument text per input property of the matched command type, keyed by
        /// property name. iTypes and iTypeNames are filled in the same order, so index i of each
        /// describes the same entry, and cType is set to the matched type. Returns null when there
        /// is no text to evaluate or it has no IN_ call, and an empty dictionary when no exposed,
        /// non-hidden command type has the call's name.
        /// </summary>
        public static Dictionary<string, string> GetInputArgumentValues(string scriptText, ScriptingCommand scriptCommand,
            bool isMultiLineInput, out List<InputAttribute> iTypes, out List<string> iTypeNames, out Type cType)
        {
            Dictionary<string, string> valueDictionary = new();

            iTypes = new List<InputAttribute>();
            iTypeNames = new List<string>();
            cType = null;
            Regex commandList = new("IN_\\w+\\(");
            string toEvaluate = null;

            // In multi-line mode only the first line that has an IN_ call and contains the runtime
            // type name of scriptCommand is evaluated; if no line qualifies, toEvaluate stays null
            // and the method returns null.
            if (isMultiLineInput)
            {
                var cmd = scriptCommand;
                var res = scriptText.Split('\n');
                foreach (var s in res)
                {
                    if (commandList.IsMatch(s))
                    {
                        if (s.Contains(cmd.GetType().Name))
                        {
                            toEvaluate = s + "\n";
                            break;
                        }
                    }
                }
            }
            else
                toEvaluate = scriptText;



            if (string.IsNullOrWhiteSpace(toEvaluate))
            {
                return null;
            }

            if (commandList.IsMatch(toEvaluate))
            {
                var matches = commandList.Matches(toEvaluate);
                foreach (Match command in matches)
                {
                    // Dropping the trailing "(" leaves the bare call name, e.g. "IN_Move", which
                    // must equal a command type's class name; startAt then points just past the
                    // "(".
                    var commandMatch = command.Value.Remove(command.Value.LastIndexOf('('), 1);
                    int startAt = toEvaluate.IndexOf(commandMatch) + commandMatch.Length + 1;
                    // Argument text ends just before ").Run()"; the +1 keeps the
                    // closing ")" in the slice.
                    int findEnd = toEvaluate.IndexOf(").Run()") + 1;
                    // For "x = IN_Move(a, b).Run()" startAt is 12 and findEnd is 17, so
                    // matchesToUse is "a, b)".
                    string matchesToUse = toEvaluate.Substring(startAt, findEnd - startAt);
                    // Candidate types carry ExposeToScripting with HideFromUI false; the first one
                    // whose Name equals the call name is used.
                    var result = ScriptingCommandRepository.AllCommands.Values
                        .Select(command =>
                            new
                            {
                                command,
                                attribute =
                                    Attribute.GetCustomAttribute(command, typeof(ExposeToScripting))
                                    as ExposeToScripting
                            })
                        .Where(a => a.attribute != null && !a.attribute.HideFromUI)
                        .Where(a => a.command.Name.Equals(commandMatch))
                        .Select(a => new
                        {
                            SCType = a.command
                        }
                        ).FirstOrDefault();
                    if (result != null)
                    {
                        // Each input property consumes a leading piece of matchesToUse in the
                        // order GetConstructorArguments returns them, so that order must match the
                        // argument order in the script.
                        List<PropertyInfo> cons = CommandConstructorService.GetConstructorArguments(result?.SCType);
                        cType = result?.SCType;
                        foreach (var constructorInPut in cons)
                        {
                            InputAttribute customAttribute = constructorInPut.GetCustomAttribute<InputAttribute>();
                            string argumentToBeAdded = null;
                            // The next comma is the default end of the current argument; each
                            // branch below either consumes its own pattern and continues, or
                            // leaves findEnd for the generic split further down.
                            findEnd = matchesToUse.IndexOf(',');
                            if (customAttribute is ListToStringInputAttribute listToString)
                            {
                                // Takes the first single- or double-quoted string, with escaped
                                // quotes allowed and the quotes kept, then skips it and one
                                // separator character; with no quoted string it falls through to
                                // the comma split.
                                Regex regex = new("([\"'])(?:(?=(\\\\?))\\2.)*?\\1");
                                var matchCollection = regex.Matches(matchesToUse);
                                if (matchCollection.Count > 0)
                                {
                                    argumentToBeAdded = $"{matchCollection[0]}";
                                    valueDictionary.Add(constructorInPut.Name, argumentToBeAdded);
                                    startAt = matchesToUse.IndexOf(argumentToBeAdded);
                                    matchesToUse = matchesToUse.Substring(startAt + argumentToBeAdded.Length + 1)
                                        .Trim();
                                    iTypes.Add(listToString);
                                    iTypeNames.Add(constructorInPut.Name);
                                    continue;
                                }
                            }
                            else if (customAttribute is CADSelectionListInputAttribute
                                     || customAttribute is ListInputAttribute
                                     || customAttribute is ViewModelSingleBucketInputAttribute
                                     || (customAttribute is BucketInputAttribute && !(customAttribute is BucketSingleInputAttribute)
                                                                                 && !(customAttribute is ConstructionFromViewModelBucketSingleInputAttribute)
                                         )
                                    )
                            {
                                // Needs two bracketed groups, rebuilt as List[A]([B]); the rebuilt
                                // text must appear literally for the skip to land right, e.g.
                                // "List[Part]([p1, p2]), 5)" leaves "5)".
                                Regex regex = new("\\[([^\\]]+)]");
                                var matchCollection = regex.Matches(matchesToUse);
                                // With fewer than two groups, an argument starting with "none" in
                                // any letter case sets findEnd to 4, so the generic split takes
                                // exactly those four characters.
                                if (matchCollection.Count > 1)
                                {
                                    argumentToBeAdded = $"List{matchCollection[0]}({matchCollection[1]})";
                                    valueDictionary.Add(constructorInPut.Name, argumentToBeAdded);
                                    startAt = matchesToUse.IndexOf(argumentToBeAdded);
                                    matchesToUse = matchesToUse.Substring(startAt + argumentToBeAdded.Length + 1)
                                        .Trim();
                                    iTypes.Add(customAttribute);
                                    iTypeNames.Add(constructorInPut.Name);
                                    continue;
                                }
                                else if (matchesToUse.Substring(0, 4).ToLower().Equals("none"))
                                    findEnd = 4;
                            }
                            else if (customAttribute is VectorInputAttribute vecInAttr)
                            {
                                // Vector inputs take the first parenthesised number list, up to
                                // its own ")", and prefix it with the vector type's name; any
                                // other vector type yields no value and the input is skipped.
                                Regex regex = new("\\(-?([0-9][^)]+[[0-9]?(?:,\\s*[0-9][^)]+[[0-9]?)*)\\)");
                                var Matches = regex.Matches(matchesToUse);
                                if (Matches.Count > 0)
                                {
                                    if (vecInAttr.VectorType == VectorType.NVector)
                                    {
                                        argumentToBeAdded = "IN_NVector" + Matches[0].Value;
                                    }
                                    else if (vecInAttr.VectorType == VectorType.UnitVector)
                                    {
                                        argumentToBeAdded = "IN_UnitVector" + Matches[0].Value;
                                    }

                                    if (argumentToBeAdded?.Contains("))") == true)
                                    {
                                        argumentToBeAdded = argumentToBeAdded.Substring(0,
                                            argumentToBeAdded.Length - 1);
                                    }

                                    if (string.IsNullOrWhiteSpace(argumentToBeAdded))
                                        continue;

                                    valueDictionary.Add(constructorInPut.Name, argumentToBeAdded);
                                    // Skips the matched parentheses plus one separator character:
                                    // "(1, 0, 0), 2)" gives the value "IN_NVector(1, 0, 0)" for an
                                    // NVector input and leaves "2)".
                                    matchesToUse = matchesToUse.Substring(Matches[0].Index + Matches[0].Length + 1)
                                        .Trim();
                                    iTypes.Add(customAttribute);
                                    iTypeNames.Add(constructorInPut.Name);
                                    continue;
                                }
                            }
                            else
                                findEnd = matchesToUse.IndexOf(',');


                            // Generic split: the value is the text up to the next comma or, for
                            // the last argument, everything except the closing ")". For "a, b)"
                            // the first property gets "a", leaving " b)", and the second gets " b"
                            // with its leading space kept.
                            if (findEnd >= 0)
                            {
                                argumentToBeAdded = matchesToUse.Substring(0, findEnd);
                            }
                            else
                            {
                                argumentToBeAdded = matchesToUse.Substring(0, matchesToUse.Length - 1);
                            }

                            // Removes a leftover ").Run(" when the slice ran into the Run call.
                            if (argumentToBeAdded.Contains(".Run("))
                            {
                                argumentToBeAdded = argumentToBeAdded.Replace(").Run(", string.Empty);
                            }

                            valueDictionary.Add(constructorInPut.Name, argumentToBeAdded);
                            // When there was no comma, findEnd is -1, so Substring(0) leaves
                            // matchesToUse unchanged.
                            matchesToUse = matchesToUse.Substring(findEnd + 1);
                            iTypes.Add(customAttribute);
                            iTypeNames.Add(constructorInPut.Name);
                        }
                    }
                }

                return valueDictionary;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Maps each variable the script assigns a command or typed object to ("name = Type(") to
        /// the completion node of that type; later assignments win.
        /// </summary>
        public static Dictionary<string, CommandItem> PopulateMapAndReturnVariables(this IFacade facade, string scriptText)
        {
            // Completion items come from a CodeCompletionService over the facade with a Python
            // shaper.
            var service = new CodeCompletionService(facade, new PythonShaper());
            var map = new Dictionary<string, CommandItem>();
            // Multiline mode anchors ^ at each line start, so "p = Part(" on any line gives group
            // 1 "p" and group 2 "Part"; a null script yields an empty map.
            foreach (Match m in Regex.Matches(scriptText ?? string.Empty, @"^\s*(\w+)\s*=\s*(\w+)\s*\(", RegexOptions.Multiline))
            {
                // The right-hand name is tried as a command first and then as a typed object; a
                // name that resolves as neither adds nothing.
                if (service.CreateMapForCommand(m.Groups[2].Value, out var item) || service.CreateMapForTypedObject(m.Groups[2].Value, out item))
                    map[m.Groups[1].Value] = item;
            }
            return map;
        }

        #endregion

        /// <summary>
        /// Casts whatever the provider returns, so a missing service yields null rather than an
        /// exception.
        /// </summary>
        public static T GetService<T>(this IServiceProvider provider)
            where T : class
        {
            return (T)provider.GetService(typeof(T));
        }

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="provider">provider to get the service object from</param>
        public static T GetRequiredService<T>(this IServiceProvider provider)
            where T : class
        {
            // Delegates to the Type overload below, so a missing service throws instead of
            // returning null.
            return (T)provider.GetRequiredService(typeof(T));
        }

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="provider">provider to get the service object from</param>
        public static object GetRequiredService(this IServiceProvider provider, Type serviceType)
        {
            object obj = provider.GetService(serviceType);
            // Throws a plain Exception whose message is the service type's name when the provider
            // returns null.
            if (obj == null)
                throw new Exception(serviceType.ToString());
            return obj;
        }

        /// <summary>
        /// Maps from device-independent units to device pixels with the composition target's
        /// matrix; the visual must be connected to a presentation source, since FromVisual returns
        /// null otherwise. At 144 DPI the scale is 1.5, so a 100 by 50 rectangle becomes 150 by 75.
        /// </summary>
        public static Rect TransformToDevice(this Rect rect, Visual visual)
        {
            Matrix m = PresentationSource.FromVisual(visual).CompositionTarget.TransformToDevice;
            return Rect.Transform(rect, m);
        }

        /// <summary>
        /// Inverse mapping, from device pixels back to device-independent units.
        /// </summary>
        public static Rect TransformFromDevice(this Rect rect, Visual visual)
        {
            Matrix m = PresentationSource.FromVisual(visual).CompositionTarget.TransformFromDevice;
            return Rect.Transform(rect, m);
        }

        /// <summary>
        /// A size has no position, so only the scale factors M11 and M22 are applied and any offset
        /// in the matrix is ignored.
        /// </summary>
        public static System.Windows.Size TransformToDevice(this System.Windows.Size size, Visual visual)
        {
            Matrix m = PresentationSource.FromVisual(visual).CompositionTarget.TransformToDevice;
            return new System.Windows.Size(size.Width * m.M11, size.Height * m.M22);
        }

        public static System.Windows.Size TransformFromDevice(this System.Windows.Size size, Visual visual)
        {
            Matrix m = PresentationSource.FromVisual(visual).CompositionTarget.TransformFromDevice;
            return new System.Windows.Size(size.Width * m.M11, size.Height * m.M22);
        }

        /// <summary>
        /// Points go through the full matrix, offset included.
        /// </summary>
        public static System.Windows.Point TransformToDevice(this System.Windows.Point point, Visual visual)
        {
            var m = PresentationSource.FromVisual(visual).CompositionTarget.TransformToDevice;
            return m.Transform(point);
        }

        public static System.Windows.Point TransformFromDevice(this System.Windows.Point point, Visual visual)
        {
            var m = PresentationSource.FromVisual(visual).CompositionTarget.TransformFromDevice;
            return m.Transform(point);
        }
    }
}
