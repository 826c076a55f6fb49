/*
 * Turns C# values into Python source text for a scripting UI, and reads partly typed script text
 * to work out what an editor could suggest next. FormatValue chooses between a recording path,
 * which can emit whole variable declarations followed by a reference, and a code-completion path,
 * which emits inline expressions. Both paths share the counter _currentIndex: it makes each
 * generated variable name unique, and it is passed by ref to PythonString helpers that may advance
 * it further. The *CouldGoAtEnd methods scan backwards from the end of the code, and two of them
 * store the matched command in _lastCommand for FindLastOpenCommand and FindLastClosedCommand to
 * return later. PrefixForType and SuffixForType supply the brackets that wrap list arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Scripting.Base;
using UI.Scripting.Interfaces.Services;
using UI.Scripting.Services;

namespace UI.Scripting.Shapers
{
	public class PythonShaper : GarsaliaLightVmBase, ILanguageShaper
	{
		/// <summary>
		/// Replaces every character that is not an ASCII letter, digit, underscore or asterisk with
		/// an underscore, so a model name such as "Part A-1" becomes "Part_A_1" before an index is
		/// appended to form a variable name.
		/// </summary>
		private static readonly Regex NamePurifier = new Regex("[^a-zA-Z0-9_*]", RegexOptions.Compiled | RegexOptions.CultureInvariant);

		/// <summary>
		/// MethodArgumentsCouldGoAtEnd clears this on every call and sets it on a match;
		/// MethodOrPropertyCouldGoAtEnd sets it only on a match; FindLastCommand reads it.
		/// </summary>
		private string? _lastCommand;

		/// <summary>
		/// Suffix for generated variable names. Nothing in this class resets it, so names keep
		/// growing across calls on the same instance, and helpers that take it by ref may advance
		/// it past several values in one call.
		/// </summary>
		private int _currentIndex = 0;

		public ScriptingLanguages SupportedLanguage
		{
			get { return ScriptingLanguages.Python; }
		}

		public string MethodOpen
		{
			get { return "("; }
		}

		public string MethodClose
		{
			get { return ")"; }
		}

		public string ArgumentSeparator
		{
			get { return ", "; }
		}

		public string EmptyMethod
		{
			get { return "()"; }
		}

		/// <summary>
		/// A string containing a backslash becomes a Python raw string, so C:\temp is emitted as
		/// r"C:\temp" and keeps its backslashes. Otherwise double quotes are escaped, so say "a"
		/// becomes "say \"a\"".
		/// </summary>
		public string FormatString(string input)
		{
			if (input.Contains("\\"))
				return "r\"" + input + "\"";

			if (input.Contains("\""))
			{
				var replaced = input.Replace("\"", "\\\"");
				return "\"" + replaced + "\"";
			}

			return "\"" + input + "\"";
		}

		/// <summary>
		/// verboseFormat only affects the recording path; code completion always produces inline
		/// text.
		/// </summary>
		public string FormatValue(IFacade facade, object? value, bool recording, string startingString = "", bool verboseFormat = true)
		{
			if (recording)
			{
				return FormatValueForRecording(facade, value, startingString, verboseFormat);
			}

			return FormatValueForCodeCompletion(facade, value, startingString);
		}

		/// <summary>
		/// The order of the type checks matters. string must come before IEnumerable, because a
		/// string is a sequence of chars. The specific List&lt;T&gt; branches must come before
		/// List&lt;object&gt; and the general IEnumerable branch. The IN_ types must come before
		/// the type.IsClass fallback, which would otherwise quote their ToString. Value types skip
		/// IsClass and reach the double and ToString branches.
		/// </summary>
		private string FormatValueForRecording(IFacade facade, object? value, string startingString = "", bool verboseFormat = true)
		{
			if (value == null)
				return startingString + "None";

			// get default toString method	
			var type = value.GetType();

			if (value is string)
				return startingString + FormatString((string)value);

			// Python spells booleans with a capital letter, so C# true becomes True.
			if (value is bool)
			{
				var temp = (bool)value;
				var result = temp.ToString() == bool.TrueString;
				return startingString + (result ? "True" : "False");
			}

			// Produces List[str]([...]) with each element quoted by FormatString, for example
			// List[str](["a", "b"]); an empty list gives List[str]([]).
			if (value is List<string> strings)
			{
				var result = new StringBuilder("List[str](["); 

				if (strings.Any())
				{
					result.Append(FormatValueForRecording(facade, strings[0]));
					for (int i = 1; i < strings.Count; i++)
					{
						result.Append(", ");
						result.Append(FormatValueForRecording(facade, strings[i]));
					}
				}

				result.Append("])");

				return $"{startingString}{result}";
			}

			// Each non-null item gets a variable named after its purified Toy name plus the
			// counter, mapped to its path from GetPath(false). Null items are skipped and use no
			// index. For example, items named "Pipe A" and "Valve" with the counter at 3 give the
			// keys Pipe_A3 and Valve4.
			if (value is List<IN_Data> p_dataList)
			{
				var result = "";
				var saDataObjects = new Dictionary<string, string>();
				p_dataList.ForEach((o) =>
				{
					if (o != null)
					{
						// We need a the child model to exist, unfortunately we need to add them first and sudo create reference by their child object
						var data = o;

						string name = data.Object?.GetToy().Name;

						// purify the name
						if (!string.IsNullOrEmpty(name))
						{
							name = NamePurifier.Replace(name, "_");
						}

						string path = data.Object?.GetToy().GetPath(false) ?? String.Empty;

						saDataObjects.Add($"{name}{_currentIndex++}", path);
					}
				});

				//add them at the top
				foreach (var kv in saDataObjects)
				{
					// Verbose mode writes one declaration line per item, such as Pipe_A3 =
					// IN_Data("path"); compact mode writes comma-terminated constructor calls
					// whose trailing comma is trimmed below.
					if (verboseFormat)
					{
						result += $"{kv.Key} = IN_Data(\"{kv.Value}\")\n";
					}
					else
					{
						result += $"IN_Data(\"{kv.Value}\"),";
					}
				}

				string singleLineData = "";
				string multipleLineData = "";

				if (verboseFormat)
				{
					var names = string.Join(",", saDataObjects.Select(s => s.Key));
					multipleLineData = $"List[IN_Data]([{names}])";
				}
				else
				{
					result = result.TrimEnd(',');
					singleLineData = $"List[IN_Data]([{result}])";
				}

				// With verbose output and a blank startingString, singleLineData stays empty, so
				// only the declaration lines are returned. With a non-blank startingString, the
				// list of variable names follows the declarations.
				if (!string.IsNullOrWhiteSpace(startingString))
				{
					if (verboseFormat)
					{
						singleLineData = startingString + multipleLineData;
					}
					else
					{
						singleLineData = startingString + singleLineData;
					}
				}

				if (verboseFormat)
				{
					return $"{result}{singleLineData}";
				}
				else
				{
					// Compact mode gives List[IN_Data]([IN_Data("p0"),IN_Data("p1")]), prefixed by
					// startingString only when that is non-blank.
					return singleLineData;
				}
			}

			// Each vector gets a unitVectorN name. Verbose mode returns the declaration lines,
			// followed by startingString and a List[IN_NVector] of those names when startingString
			// is non-blank. Compact mode returns an inline list of the PythonString expressions
			// without startingString.
			if (value is List<IN_NVector> nVectors)
			{
				var result = "";
				var saDataObjects = new Dictionary<string, string>();
				nVectors.ForEach((o) =>
				{
					// The counter advances even in compact mode, where the name is never emitted.
					string declaration = $"unitVector{_currentIndex++}";
					string data;
					if (verboseFormat)
					{
						data = $"{declaration} = {o.PythonString(facade)}{Environment.NewLine}";
					}
					else
					{
						data = o.PythonString(facade);
					}

					saDataObjects.Add(declaration, data);
				});

				foreach (var kv in saDataObjects)
				{
					result += kv.Value;
				}
				var names = string.Join(",", saDataObjects.Select(s => s.Key));
				var multi = $"List[IN_NVector]([{names}])";

				if (verboseFormat)
				{
					return result + (string.IsNullOrWhiteSpace(startingString) ? "" : startingString + multi);
				}
				else
				{
					return "List[IN_NVector](["+string.Join(",", saDataObjects.Values)+"])";
				}
			}

			// Best-fit points are always emitted as declarations, whatever verboseFormat says.
			// Their PythonString takes the counter by ref, so it may claim further indices for
			// nested variables.
			if (value is List<IN_BestFitPoint> bestFitPoints)
			{
				var result = "";
				var saDataObjects = new Dictionary<string, string>();
				bestFitPoints.ForEach((o) =>
				{
					string declaration = $"bestFitPoint{_currentIndex++}";
					string data = $"{declaration} = {o.PythonString(ref _currentIndex, facade)}{Environment.NewLine}";

					saDataObjects.Add(declaration, data);
				});

				foreach (var kv in saDataObjects)
				{
					result += kv.Value;
				}
				var names = string.Join(",", saDataObjects.Select(s => s.Key));

				return result + (string.IsNullOrWhiteSpace(startingString) ? "" : startingString + $"List[IN_BestFitPoint]([{names}])");
			}

			// The helper's Item1 is prerequisite text that goes before the assignment, and Item2
			// is the expression assigned to the name. The name is reserved before the helper runs,
			// so the helper's own indices come after it.
			if (value is List<IN_CADSelectionDetails> cadSelectionDetails)
			{
				string saDataObjectDeclarations = "";
				var saDataObjects = new List<string>();
				cadSelectionDetails.ForEach((o) =>
				{
					string declaration = $"cadSelectionDetails{_currentIndex++}";
					(string, string) decaAndVar = o.PythonString(ref _currentIndex, facade);
					string caddDet = decaAndVar.Item1;
					string declaraionStringification = decaAndVar.Item2;

					saDataObjectDeclarations += caddDet;
					saDataObjectDeclarations = $"{saDataObjectDeclarations}{declaration} = {declaraionStringification}";
					saDataObjects.Add(declaration);
				});

				var names = string.Join(",", saDataObjects);
				var listOfObjects = $"List[IN_CADSelectionDetails]([{names}])";

				return saDataObjectDeclarations + (string.IsNullOrWhiteSpace(startingString) ? "" : startingString + listOfObjects);
			}

			// Follows the same declaration-then-list pattern as the CAD selection branch above.
			if (value is List<IN_CloudSelection> cloudSelections)
			{
				string saDataObjectDeclarations = "";
				var saDataObjects = new List<string>();
				cloudSelections.ForEach((o) =>
				{
					string declaration = $"cloudSelections{_currentIndex++}";

					(string,string) decaAndVar = o.PythonString(ref _currentIndex, facade);
					string cloudDet = decaAndVar.Item1;
					string declaraionStringification = decaAndVar.Item2;

					saDataObjectDeclarations += cloudDet;
					saDataObjectDeclarations = $"{saDataObjectDeclarations}{declaration} = {declaraionStringification}";
					saDataObjects.Add(declaration);
				});

				var names = string.Join(",", saDataObjects);
				var listOfObjects = $"List[IN_CloudSelection]([{names}])";

				return saDataObjectDeclarations + (string.IsNullOrWhiteSpace(startingString) ? "" : startingString + listOfObjects);
			}

			// Each element is formatted recursively with no prefix. In verbose mode, a result
			// containing "=" is treated as a declaration: the text before the first "=" becomes
			// the list entry, and the whole text is added to the declarations. A result without
			// "=", such as a double 2.5, goes into the list inline. Unlike the other list
			// branches, the List[object] expression is returned even when startingString is blank.
			if (value is List<object> objects)
			{
				string saDataObjectDeclarations = "";
				var saDataObjects = new List<string>();
				objects.ForEach((o) =>
				{
					string declaration = FormatValueForRecording(facade, o, "", verboseFormat);

					if (verboseFormat)
					{
						if (declaration.Contains("="))
						{
							string[] splitDeclaration = declaration.Split('=');

							saDataObjects.Add(splitDeclaration[0].Trim());

							saDataObjectDeclarations = $"{saDataObjectDeclarations}{declaration}{Environment.NewLine}";
						}
						else
						{
							saDataObjects.Add(declaration);
						}
					}
					else
					{
						saDataObjects.Add(declaration);
					}
				});

				var names = string.Join(",", saDataObjects);
				var listOfObjects = $"List[object]([{names}])";

				return saDataObjectDeclarations + startingString + listOfObjects;
			}

			// Any other sequence, such as an int array, becomes a plain Python list, so new[] {1,
			// 2} gives [1, 2]. Elements always use verbose formatting.
			if (value is IEnumerable enumerable)
			{
				var result = "[";
				var notFirst = false;

				enumerable.Cast<object>().ForEach((o) =>
				{
					if (notFirst)
					{
						result += ", ";
					}
					result += FormatValueForRecording(facade, o, "", true);
					notFirst = true;
				});

				result = $"{result}]";

				return startingString + result;
			}

			// Returns the prerequisite text and then detailsN = expression, with startingString in
			// front of all of it.
			if (value is IN_CADSelectionDetails sDetails)
			{
				string declaration = $"details{_currentIndex++}";

				(string, string) keyAndValueString = sDetails.PythonString(ref _currentIndex, facade);

				string cadSelectionDeclaration = keyAndValueString.Item1;
				string variableDeclaration = keyAndValueString.Item2;

				cadSelectionDeclaration = $"{cadSelectionDeclaration}{declaration} = {variableDeclaration}";

				return startingString + cadSelectionDeclaration;
			}

			// This helper is called without the facade and takes only the counter.
			if (value is IN_CADModelEntityWrapper wrapper)
			{
				string declaration = $"wrapper{_currentIndex++}";

				(string, string) keyAndValueString = PythonExtensions.PythonString(wrapper, ref _currentIndex);

				string cadSelectionDeclaration = keyAndValueString.Item1;
				string variableDeclaration = keyAndValueString.Item2;

				cadSelectionDeclaration = $"{cadSelectionDeclaration}{declaration} = {variableDeclaration}";

				return startingString + cadSelectionDeclaration;
			}

			// entityDetails.PythonString takes no counter, so only this branch's own name uses an
			// index.
			if (value is IN_CADEntityDetails entityDetails)
			{
				string declaration = $"entityDetails{_currentIndex++}";

				string cadSelectionDeclaration = $"{declaration} = {entityDetails.PythonString()}";

				return startingString + cadSelectionDeclaration;
			}

			// Unlike the other single-object branches, startingString is put after the declaration
			// and followed by the variable name. With startingString "x = " and the counter at 5,
			// the result ends cloudSelection5 = <expression>x = cloudSelection5.
			if (value is IN_CloudSelection selection)
			{
				string declaration = $"cloudSelection{_currentIndex++}";

				(string, string) keyAndValueString = selection.PythonString(ref _currentIndex, facade);

				string cloudSelectionDeclaration = keyAndValueString.Item1;
				string variableDeclaration = keyAndValueString.Item2;

				cloudSelectionDeclaration = $"{cloudSelectionDeclaration}{declaration} = {variableDeclaration}";

				return $"{cloudSelectionDeclaration}{startingString}{declaration}";
			}

			// The ray declaration is terminated with a newline; startingString goes before the
			// prerequisite text.
			if (value is IN_Ray ray)
			{
				string declaration = $"ray{_currentIndex++}";
				(string, string) decaAndVar = ray.PythonString(ref _currentIndex, facade);
				string rayDet = decaAndVar.Item1;
				string declaraionStringification = decaAndVar.Item2;

				rayDet = $"{rayDet}{declaration} = {declaraionStringification}\n";

				return $"{startingString}{rayDet}";
			}

			// Compact mode returns only the expression, or an empty string if PythonString returns
			// null. The counter advances in both modes.
			if (value is IN_UnitVector unitVector)
			{
				string declaration = $"unitVector{_currentIndex++}";
				string unitVectorStencil;
				if(!verboseFormat)
				{
					unitVectorStencil = unitVector.PythonString(facade) ?? "";
				}
				else
				{
					unitVectorStencil = $"{declaration} = {unitVector.PythonString(facade)}";
				}
				
				return $"{startingString}{unitVectorStencil}";
			}

			if (value is IN_NVector nVector)
			{
				string declaration = $"nVector{_currentIndex++}";
				string nVectorStencil;
				if (!verboseFormat)
				{
					nVectorStencil = nVector.PythonString(facade) ?? "";
				}
				else
				{
					nVectorStencil = $"{declaration} = {nVector.PythonString(facade)}";
				}

				return $"{startingString}{nVectorStencil}";
			}

			// nTransformN therefore names whatever the counter currently holds, and transforms
			// formatted at the same counter value share one name.
			if (value is IN_NTransform nTransform)
			{
				string declaration = $"nTransform{_currentIndex}";

				//We don't add to index here as we re-use this var for each new nTransform
				string nTransformDet;
				if (!verboseFormat)
				{
					nTransformDet = nTransform.PythonString(facade) ?? "";
				}
				else
				{
					nTransformDet = $"{declaration} = {nTransform.PythonString(facade)}";
				}

				return $"{startingString}{nTransformDet}";
			}

			// Always emitted as a declaration; the nested PythonString may advance the counter
			// further.
			if (value is IN_BestFitPoint bestFitPoint)
			{
				string declaration = $"bestFitPoint{_currentIndex++}";
				string pointStencil = $"{declaration} = {bestFitPoint.PythonString(ref _currentIndex, facade)}";

				return $"{startingString}{pointStencil}";
			}

			// Verbose mode returns the declaration line, plus startingString and the name when
			// startingString is non-blank. Compact mode returns only the constructor expression
			// and no startingString, yet the counter has still advanced.
			if (value is IN_Data objectMap)
			{
				//We need a the child model to exist, unfortunately we need to add them first and sudo create reference by their child object
				var data = objectMap;

				var rawName = data.Object?.GetToy().Name;

				var name = rawName;

				// purify the name
				if (!string.IsNullOrEmpty(rawName))
				{
					name = NamePurifier.Replace(rawName, "_");
				}

				//Always add an index however ridiculous as they might use the same object but they might not be sharing spots
				name = $"{name}{_currentIndex++}";

				string declaration = $"{name} = {objectMap.PythonString()}{Environment.NewLine}"; // Note: verbose format is default

				if(verboseFormat)
				{
					return $"{declaration}{(string.IsNullOrWhiteSpace(startingString) ? "" : startingString + name)}";
				}
				else
				{
					return $"{objectMap.PythonString()}";
				}
			}

			// Any remaining reference type is emitted as a quoted string of its ToString.
			if (type.IsClass)
				return startingString + FormatString(value.ToString());

			if (value is double)
			{
				var temp = (double)value;
				// G15 with the invariant culture always uses '.' as the decimal point, so 0.1 +
				// 0.2 prints as 0.3. The ternary turns negative zero, which equals 0, into the
				// literal 0, so the output is "0" rather than "-0".
				return startingString + ((temp == 0) ? 0 : temp).ToString("G15", System.Globalization.CultureInfo.InvariantCulture);
			}

			// Other value types, such as ints, use their plain ToString.
			return startingString + value.ToString();
		}

		/// <summary>
		/// Produces inline expressions with no variable names of its own. The counter changes only
		/// through helpers that take it by ref.
		/// </summary>
		private string FormatValueForCodeCompletion(IFacade facade, object? value, string startingString = "")
		{
			if (value == null)
				return startingString + "None";

			// get default toString method	
			var type = value.GetType();

			if (value is string)
				return startingString + FormatString((string)value);
			
			if (value is bool)
			{
				var temp = (bool)value;
				var result = temp.ToString() == bool.TrueString;
				return startingString + (result ? "True" : "False");
			}

			// Returns comma-separated quoted strings with no surrounding brackets, for example
			// "a", "b". FormatMethod adds the brackets for IEnumerable<string> parameters.
			if (value is List<string> strings)
			{
				var result = "";
				bool notFirst = false;

				strings.ForEach((o) =>
				{
					if (notFirst)
					{
						result += ", ";
					}
					result += FormatString(o);
					notFirst = true;
				});

				return startingString + result;
			}

			// Each element is formatted by the single IN_Data branch below, which appends a
			// newline after each constructor.
			if (value is List<IN_Data> p_dataList)
			{
				string result = "List[IN_Data]([";

				bool notFirst = false;
				p_dataList.ForEach((o) =>
				{
					if (notFirst)
					{
						result += ", ";
					}
					result += FormatValueForCodeCompletion(facade, o);
					notFirst = true;
				});

				result += "])";

				return startingString + result;
			}

			if (value is List<IN_NVector> nVectors)
			{
				string result = "List[IN_NVector]([";

				bool notFirst = false;
				nVectors.ForEach((o) =>
				{
					if (notFirst)
					{
						result += ", ";
					}
					result += FormatValueForCodeCompletion(facade, o);
					notFirst = true;
				});

				result += "])";

				return startingString + result;
			}

			// Elements are joined with ", " inside square brackets, the same as the recording path
			// but without verbose declarations.
			if (value is IEnumerable enumerable)
			{
				string result = "[";
				bool notFirst = false;

				enumerable.Cast<object>().ForEach((o) =>
				{
					if (notFirst)
					{
						result += ", ";
					}
					result += FormatValueForCodeCompletion(facade, o);
					notFirst = true;
				});

				result += "]";

				return startingString + result;
			}

			// The completion text is the prerequisite text from the helper followed directly by
			// the expression.
			if (value is IN_CADSelectionDetails sDetails)
			{
				(string, string) keyAndValueString = sDetails.PythonString(ref _currentIndex, facade);

				string cadSelectionObjectKey = keyAndValueString.Item1;
				string variableTypeDeclaration = keyAndValueString.Item2;

				cadSelectionObjectKey = $"{cadSelectionObjectKey}{variableTypeDeclaration}";

				return startingString + cadSelectionObjectKey;
			}

			if (value is IN_CADModelEntityWrapper wrapper)
			{
				(string, string) keyAndValueString = wrapper.PythonString(ref _currentIndex);

				string cadSelectionObjectKey = keyAndValueString.Item1;
				string variableTypeDeclaration = keyAndValueString.Item2;

				cadSelectionObjectKey = $"{cadSelectionObjectKey}{variableTypeDeclaration}";

				return startingString + cadSelectionObjectKey;
			}

			if (value is IN_CADEntityDetails entityDetails)
			{
				string cadSelectionDeclaration = $"{entityDetails.PythonString()}";

				return startingString + cadSelectionDeclaration;
			}

			if (value is IN_Ray ray)
			{
				(string, string) decaAndVar = ray.PythonString(ref _currentIndex, facade);
				string rayType = decaAndVar.Item1;
				string variableTypeDeclaration = decaAndVar.Item2;

				rayType = $"{rayType}{variableTypeDeclaration}\n";

				return $"{startingString}{rayType}";
			}

			if (value is IN_UnitVector unitVector)
			{
				string unitVectorType = $"{unitVector.PythonString(facade)}";

				return $"{startingString}{unitVectorType}";
			}

			if (value is IN_NVector nVector)
			{
				string nVectorType = $"{nVector.PythonString(facade)}";

				return $"{startingString}{nVectorType}";
			}

			// Returns the constructor followed by a newline, without startingString.
			if (value is IN_Data dataObject)
			{
				string meth = dataObject.PythonString() + Environment.NewLine;

				return meth;
			}

			if (type.IsClass)
				return startingString + FormatString(value.ToString());

			if (value is double)
			{
				var temp = (double)value;
				// Uses default formatting in the invariant culture rather than G15; negative zero
				// again prints as 0.
				return startingString + ((temp == 0) ? 0 : temp).ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			
			return startingString + value?.ToString();
		}

		/// <summary>
		/// script must be non-empty, since its first character is dropped. For a parameter declared
		/// exactly as IEnumerable&lt;string&gt;, an opening "[" is added unless the last top-level
		/// argument already holds one, and "])" is appended once haveMore is false. For example,
		/// with stripped text "a, [" and haveMore false, the result is the formatted value plus
		/// "])".
		/// </summary>
		public string FormatMethod(IFacade facade, string script, bool recording, bool haveMore, object value, Type argType)
		{
			// Remove the first character
			var stripped = script.Substring(1);

			var last = ParseArguments(stripped).LastOrDefault() ?? "";

			// string List of some variety needs special formatting
			if (argType != typeof(string) && argType == typeof(IEnumerable<string>))
			{
				return (last.Contains("[") ? "" : "[") + FormatValue(facade, value, recording, "", true) + (haveMore ? "" : "])");
			}

			return FormatValue(facade, value, recording, "", true);
		}

		/// <summary>
		/// Applies only when the code ends with " = " and is longer than 10 characters.
		/// propertyMatch is the letters and digits just before " = ", so "model.Color = " gives
		/// Color.
		/// </summary>
		public bool ValueCouldGoAtEnd(string code, out string commandMatch, out string propertyMatch)
		{
			commandMatch = null;
			propertyMatch = null;

			if (code.EndsWith(" = ") && code.Length > 10)
			{
				var i = code.Length - 1 - 3;
				var c = code[i];
				var propertyName = "";

				while (char.IsLetterOrDigit(c))
				{
					propertyName = c + propertyName;
					i -= 1;
					if (i < 0) break;
					c = code[i];
				}

				propertyMatch = propertyName;

				var dict = new Dictionary<string, string>();
				var resolvePath = new List<string>();
				// GetEqualitySegment starts two characters from the end, which here is the '='.
				// Its token therefore starts empty, and its search begins from the last assignment
				// in the code.
				GetEqualitySegment(code, dict, resolvePath, out commandMatch);

				if (!string.IsNullOrWhiteSpace(commandMatch))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True only for text ending in the IN_ prefix, such as "x = IN_".
		/// </summary>
		public bool CommandCouldGoAtEnd(string code)
		{
			return code.EndsWith("IN_");
		}

		/// <summary>
		/// Finds the last IN_Name( in the code. The result is true only if the code ends with that
		/// exact opener and a key type in inObjectMap has the same simple Name. "a = IN_Ray("
		/// matches IN_Ray, but "IN_Ray(1).Foo(" returns false.
		/// </summary>
		public bool INObjectCouldGoAtEnd(string code, Dictionary<Type, List<ScriptAttribute>> inObjectMap, out Type inObjectMatch)
		{
			inObjectMatch = null;

			var r = new Regex(@"IN_\w+\(");
			if (r.IsMatch(code))
			{
				var mc = r.Matches(code);
				var inObjectName = mc[mc.Count - 1].Value.Replace("(", string.Empty);

				// If typed them prefer method
				if (!code.EndsWith(inObjectName + "("))
					return false;

				inObjectMatch = inObjectMap.Keys.FirstOrDefault(k => k.Name.Equals(inObjectName));

				if (inObjectMatch != null)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// On code ending in "(", takes the last IN_Name( or .name( match in the whole code and
		/// removes the parenthesis. "m.Move(" gives ".Move" with its leading dot, and "x(IN_Ray("
		/// gives "IN_Ray". A bare call like bar( is passed over, so the previous match counts.
		/// </summary>
		public bool MethodArgumentsCouldGoAtEnd(string code, out string commandMatch)
		{
			commandMatch = null;
			_lastCommand = null;

			if (code.EndsWith("("))
			{
				var i = code.Length - 1 - 1;
				var c = code[i];

				while (char.IsLetterOrDigit(c))
				{
					i -= 1;
					if (i < 0) break;
					c = code[i];
				}

				var r = new Regex(@"IN_\w+\(|\.\w+\(");
				if (r.IsMatch(code))
				{
					var mc = r.Matches(code);
					var command = mc[mc.Count - 1].Value;
					commandMatch = command.Remove(command.LastIndexOf('('));

					_lastCommand = commandMatch;

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Needs code ending in "." and longer than 3 characters. For "m = IN_CADModel()\nm." the
		/// token before the dot is m, which resolves to IN_CADModel.
		/// </summary>
		public bool MethodOrPropertyCouldGoAtEnd(string code, out string commandMatch)
		{
			commandMatch = string.Empty;

			if (code.EndsWith(".") && code.Length > 3)
			{
				var dict = new Dictionary<string, string>();
				var resolvePath = new List<string>();
				GetEqualitySegment(code, dict, resolvePath, out commandMatch);

				if (string.IsNullOrWhiteSpace(commandMatch))
				{
					return false;
				}

				_lastCommand = commandMatch;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Reads the dotted identifier that ends just before the final character, so
		/// "model.Entity." gives the root model and adds Entity to resolvePath. Assignments are
		/// then searched from last to first. If the root was assigned an IN_ type, that type
		/// becomes commandMatch. If it was assigned from x.y, the link is recorded and x is
		/// followed instead. commandMatch stays null when nothing resolves or the code has two
		/// characters or fewer.
		/// </summary>
		public void GetEqualitySegment(string code, Dictionary<string, string> linkedVars, List<string> resolvePath, out string commandMatch)
		{
			var previousToken = "";
			commandMatch = null;

			var i = code.Length - 1 - 1; //-1 to handle . for example
			if (i <= 0)
			{
				return;
			}
			var c = code[i];

			while (char.IsLetterOrDigit(c))
			{
				previousToken = c + previousToken;
				i -= 1;
				if (i < 0) break;
				c = code[i];

				// A dot inside the identifier is kept in the token, so the walk continues through
				// chained members.
				if (c.Equals('.'))
				{
					previousToken = c + previousToken;
					i -= 1;
					c = code[i];
				}
			}

			if (previousToken.Count(v => v == '.') > 0)
			{
				var splitTokens = previousToken.Split('.').ToList();
				previousToken = splitTokens.First();
				for (int j = 1; j <= splitTokens.Count - 1; j++)
				{
					resolvePath.Add(splitTokens[j]);
				}
			}

			// The unescaped . matches any character, so both "a = b.c" and "a = IN_Model" forms
			// match.
			var regex = new Regex(@"\w+\s=\s\w+.\w+");
			if (regex.IsMatch(code))
			{
				var mc = regex.Matches(code);
				for (int j = mc.Count - 1; j >= 0; j--)
				{
					var inObjectRegex = new Regex(previousToken + @"\s=\sIN_\w+");
					var matchRegex = new Regex(previousToken + @"\s=\s");
					var value = mc[j];
					if (inObjectRegex.IsMatch(value.Value)) //find default value ie  CADModel = IN_CADModel
					{
						var match = inObjectRegex.Match(value.Value);
						var splitText = match.Value.Split('=').ToList();
						commandMatch = splitText.Last().TrimStart().TrimEnd();
						return;
					}
					else if (matchRegex.IsMatch(value.Value)) // CADModel = CADModel.Entity 
					{
						// For "cad = model.Entity", the key is model, Entity is stored under it,
						// and later iterations look for an assignment to model. If the match has
						// no dot, nothing is recorded.
						var lastIndex = value.Value.LastIndexOf(".");
						var possibleProperty = value.Value.Substring(lastIndex + 1);
						var varIndex = value.Value.IndexOf(" = ");

						if (lastIndex >= 0)
						{
							var key = value.Value.Substring(varIndex + 3, lastIndex - (varIndex + 3));
							linkedVars[key] = possibleProperty;
							previousToken = key;
						}
					}
				}
			}

		}

		/// <summary>
		/// Splits on commas outside square brackets and drops empty segments. Whitespace is kept,
		/// so "a, [b, c], d" gives "a", " [b, c]", " d". Only square brackets group: a comma inside
		/// parentheses still splits.
		/// </summary>
		private List<string> ParseArguments(string ctor)
		{
			string currentArg = "";
			var parameters = new List<string>();

			bool insideBrackets = false;

			foreach (char c in ctor)
			{
				if (c == ',')
				{
					if (insideBrackets)
					{
						currentArg += c;
					}
					else if (!string.IsNullOrEmpty(currentArg))
					{
						parameters.Add(currentArg);
						currentArg = "";
					}
				}
				else if (c == '[')
				{
					currentArg += c;
					insideBrackets = true;
				}
				else if (c == ']')
				{
					insideBrackets = false;
					currentArg += c;
				}
				else
				{
					currentArg += c;
				}
			}

			if (!string.IsNullOrEmpty(currentArg))
			{
				parameters.Add(currentArg);
			}

			return parameters;
		}

		/// <summary>
		/// Returns the command stored by the latest MethodArgumentsCouldGoAtEnd or
		/// MethodOrPropertyCouldGoAtEnd call, and is true when it is non-blank; the code argument
		/// plays no part.
		/// </summary>
		public bool FindLastOpenCommand(string code, out string name)
		{
			name = FindLastCommand();
			return !string.IsNullOrWhiteSpace(name);
		}

		private string FindLastCommand()
		{
			return _lastCommand;
		}

		public bool FindLastClosedCommand(string code, out string name)
		{
			name = FindLastCommand();
			return !string.IsNullOrWhiteSpace(name);
		}

		/// <summary>
		/// Strings and value types need no prefix. A generic IList gives List[T]([ using T's simple
		/// name, so List&lt;double&gt; gives "List[Double](["; T as string is written as str.
		/// Arrays have no generic arguments and fall through to the plain "[" case.
		/// </summary>
		public string PrefixForType(Type type)
		{
			if (type == typeof(string) || type.IsValueType)
			{
				return null;
			}
			else if (typeof(IList).IsAssignableFrom(type) && type.GenericTypeArguments?.Length != 0)
			{
				if (type.GenericTypeArguments[0].Name.ToLower().Equals("string"))
				{
					return "List[str]([";
				}
				return $"List[{ type.GenericTypeArguments[0].Name}](" + "[";
			}
			else if (typeof(IEnumerable).IsAssignableFrom(type))
			{
				return "[";
			}

			return null;
		}

		/// <summary>
		/// Mirrors PrefixForType, so each opening bracket has a matching closing one.
		/// </summary>
		public string SuffixForType(Type type)
		{
			if (type == typeof(string) || type.IsValueType)
			{
				return null;
			}
			else if (typeof(IList).IsAssignableFrom(type) && type.GenericTypeArguments?.Length != 0)
			{
				return "])";
			}
			else if (typeof(IEnumerable).IsAssignableFrom(type))
			{
				return "]";
			}

			return null;
		}

		/// <summary>
		/// Null, blank and '#' comment lines are not executable; leading whitespace is trimmed
		/// before the check.
		/// </summary>
		public bool IsLineExecutable(string line)
		{
			line = line?.Trim();
			return !string.IsNullOrWhiteSpace(line) // If it's not empty
				   && (line[0] != '#'); // If it isn't a comment
		}

		/// <summary>
		/// Picks the last delimiter: a space, a later newline, or, when checkDotChar is set, a
		/// later dot. It then reads letters and digits after it, so "x = foo.bar" with dots checked
		/// gives bar. It returns false if the delimiter is missing, at position 0, or at the end of
		/// the text. The first character after the delimiter is always taken.
		/// </summary>
		private bool FindLastWord(string code, out string word, out char delimitingChar, bool checkDotChar)
		{
			word = null;
			delimitingChar = ' ';
			int index = code.LastIndexOf(' ');
			int index2 = code.LastIndexOf('\n');
			int index3 = code.LastIndexOf('.');

			if (index2 > index)
			{
				delimitingChar = '\n';
				index = index2;
			}

			if (checkDotChar && index3 > index)
			{
				delimitingChar = '.';
				index = index3;
			}

			if (index < 1 || ++index >= code.Length)
				return false;

			bool readingWord = true;
			while (readingWord)
			{
				word += code[index++];

				if (index >= code.Length || char.IsLetterOrDigit(code[index]) == false)
					readingWord = false;
			}

			return word.Length > 0;
		}
	}
}
