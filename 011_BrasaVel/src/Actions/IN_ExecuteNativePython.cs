/*
 * Runs a Python script in a separate python.exe process and turns chosen lines of its standard
 * output into script outputs. RunTask builds the argument list in a fixed order: interpreter
 * flags, then the script path, then name=value pairs. It starts the process on a pool thread with
 * stdout and stderr redirected, and blocks that thread until the process exits. OutputDataReceived
 * checks each stdout line for a requested 'name:' marker and records the parsed value in
 * _outputVariableNamesAndValues, and every stdout and stderr line is logged. After exit, the
 * finally block converts each recorded value (list-shaped text through IsPythonList, anything else
 * through ConvertOutputDataToType) and appends it to OutputVariableValues.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using BrasaVel.Actions.Base;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using BrasaVel.Data.Base;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using UI.Localization;
using GARSALIA.Logging;
using UI.Settings;
using UI.BusinessLogic.ViewModels.Toys;
using BrasaVel.Data;

namespace BrasaVel.Actions
{
    /// <summary>
    /// Executing native python scripts from inside Inspire IN_ scripts.
    /// </summary>
    [ExposeToScripting(Description = "Executes Python script through separate process.  Does not support execution of Inspire scripting commands (commands preceded by \'IN_\'")]
    public class IN_ExecuteNativePython : ScriptingCommand
    {
        public IN_ExecuteNativePython()
        {

        }

        /// <summary>
        /// Nothing is checked here; the name/value count check and all process handling happen in
        /// RunTask.
        /// </summary>
        public IN_ExecuteNativePython(string filePath, List<string> inputVariableNames = null, List<object> inputVariableValues = null, List<string> outputVariableNames = null, bool suppressInteractionWindow = false)
        {
            FilePath = filePath;
            InputVariableNames = inputVariableNames;
            InputVariableValues = inputVariableValues;
            OutputVariableNames = outputVariableNames;
            SuppressInteractionWindow = suppressInteractionWindow;
        }

        [Input(description: "Python file containing only native Python.  File should not include any IN_ script commands!")]
        public string FilePath { get; set; }

        /// <summary>
        /// Paired by index with InputVariableValues; each pair becomes one command-line argument
        /// after the script path.
        /// </summary>
        [ListInput("Specifies variable names to be passed as inputs to Python script", typeof(string), typeof(string), null, 1, false, "", null, -1, false, "", ExcludeFromValidation = true)]
        [CanBeNull]
        public List<string> InputVariableNames { get; set; }

        [ListInput("Specifies input variable values to be passed to Python script", typeof(object), typeof(object), null, 2, false, "", null, -1, false, "", ExcludeFromValidation = true)]
        [CanBeNull]
        public List<object> InputVariableValues { get; set; }

        /// <summary>
        /// Each name is searched for as 'name:' in stdout lines; a name the script never prints
        /// produces no entry in OutputVariableValues, so later entries move up a position.
        /// </summary>
        [Input("Output values from Python script", 3, false, "", null, -1, false, "", true)]
        [CanBeNull]
        public List<string> OutputVariableNames { get; set; }

        [Input(description: "Suppress Python Interactive Mode.  Removes need for manual termination of Python window for interactive packages (e.g., tkinter).", category: 4, defaultValue: "False")]
        public bool SuppressInteractionWindow { get; set; }

        /// <summary>
        /// Stays null when no requested name was seen; otherwise it holds a double, a string or a
        /// List&lt;object&gt; for each recorded name.
        /// </summary>
        [Output(description: "Output variable values in order specified by OutputVariables")]
        public List<object> OutputVariableValues { get; private set; }

        /// <summary>
        /// Created inside RunTask; its handlers are attached before Start so no output line is
        /// missed.
        /// </summary>
        System.Diagnostics.Process _pythonProcess;
        /// <summary>
        /// Written from the output event handler and read in the finally block after exit; keyed by
        /// name, so a later line for the same name replaces the earlier value.
        /// </summary>
        Dictionary<string, object> _outputVariableNamesAndValues = new Dictionary<string, object>();

        protected override async Task RunTask()
        {
            var pythonArgs = new List<string>();
            if(SuppressInteractionWindow)
            {
                // Added before the script path, so Python takes it as an interpreter option rather
                // than passing it to the script.
                pythonArgs.Add("-i");
            }
            // Unbuffered mode makes each printed line reach OutputDataReceived when it is written,
            // not when Python's buffer flushes.
            pythonArgs.Add("-u");
            // A null FilePath is passed as an empty argument rather than being left out.
            pythonArgs.Add(FilePath ?? string.Empty);
            if(InputVariableNames.HasElements())
            {
                // Names and values are matched only by position, so the two lists must have the
                // same length.
                if(InputVariableNames.Count != InputVariableValues.Count)
                {
                    throw new ScriptCommandException("InputVariableNames item count must match InputVariableValues item count", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
                for(int i = 0; i < InputVariableNames.Count; i++)
                {
                    string name = InputVariableNames[i];
                    var value = InputVariableValues[i];
                    // The value is formatted with its ToString, e.g. name "count" and value 3
                    // become the single argument "count=3".
                    pythonArgs.Add($"{name}={value}");
                }
            }
            var allDone = new System.Threading.ManualResetEvent(false);

            // The blocking WaitForExit runs on a pool thread, so the caller's thread is not held
            // while the script runs.
            await Task.Run(async () =>
            {
                try
                {
                    System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = "python.exe",
                        CreateNoWindow = true,
                        UseShellExecute = false, // Must be false when redirecting output
                        RedirectStandardOutput = true,
                        RedirectStandardError = true
                    };
                    // ArgumentList quotes each entry by itself, so a value containing spaces stays
                    // one argument.
                    foreach (var arg in pythonArgs)
                    {
                        startInfo.ArgumentList.Add(arg);
                    }

                    _pythonProcess = new System.Diagnostics.Process();
                    _pythonProcess.OutputDataReceived += OutputDataReceived;
                    _pythonProcess.ErrorDataReceived += ErrorDataReceived;
                    _pythonProcess.StartInfo = startInfo;
                    _pythonProcess.Start();
                    // The asynchronous line readers can only begin after Start; from here each
                    // line raises the handlers on pool threads.
                    _pythonProcess.BeginOutputReadLine();
                    _pythonProcess.BeginErrorReadLine();
                    // The overload without a timeout also waits for the redirected-output handlers
                    // to finish, so the dictionary is complete before the finally block reads it.
                    _pythonProcess.WaitForExit();
                }
                finally
                {
                    // The finally block also runs when Start throws, so values recorded so far are
                    // still converted before the exception propagates.
                    if (_outputVariableNamesAndValues.Any())
                    {
                        foreach (var outputValue in _outputVariableNamesAndValues)
                        {
                            // The list is created lazily, which keeps OutputVariableValues null
                            // when nothing was recorded.
                            OutputVariableValues ??= new List<object>();

                            if(IsPythonList(outputValue.Key, outputValue.Value, out var outList))
                            {
                                OutputVariableValues.Add(outList);
                            }
                            else
                            {
                                // Values arrive here as a double or an already cleaned string;
                                // this second conversion re-parses the text form and, unlike the
                                // first pass, logs the name, value and type.
                                OutputVariableValues.Add(ConvertOutputDataToType(outputValue.Key, outputValue.Value.ToString()).outputData);
                            }
                        }
                    }
                    allDone.Set();
                }
                allDone.WaitOne();
            });
        }

        private void OutputDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e)
        {
            // A null Data marks the end of the stream, not an empty line.
            if (e.Data == null) return;

            if(OutputVariableNames.HasElements())
            {
                for(int i = 0; i < OutputVariableNames.Count; i++)
                {
                    //hard to see how multiple values could exist in same data received event so just grab first occurrence!
                    var outputVarName = OutputVariableNames[i];
                    // For example, with "area" requested, the line "area: 12.5" matches; text that
                    // does not mention any requested name is only logged.
                    if (e.Data.Contains(outputVarName + ":") || e.Data.Contains(outputVarName + ": "))
                    {
                        // "name: " is removed before "name:" so the space after the colon goes
                        // too, leaving "12.5" rather than " 12.5".
                        var output = e.Data.Replace(outputVarName + ": ", "");
                        output = output.Replace(outputVarName + ":", "");
                        // Logging is turned off here so each value is logged once, during the
                        // final conversion after exit.
                        var varTypeAndData = ConvertOutputDataToType(outputVarName, output, false);
                        
                        //assumes doubles are preferred output type!
                        if(varTypeAndData.outputType == "double")
                        {
                            _outputVariableNamesAndValues[outputVarName] = (double)varTypeAndData.outputData;
                            // Only the first requested name found in a line is recorded.
                            break;
                        }
                        else
                        {
                            _outputVariableNamesAndValues[outputVarName] = varTypeAndData.outputData;
                            break;  
                        }
                    }
                }
            }
            // Every stdout line is logged, whether or not it carried an output value.
            ScriptableObject.ScriptLogger.Log(e.Data);
        }

        private void ErrorDataReceived(object sender, System.Diagnostics.DataReceivedEventArgs e)
        {
            if (e.Data == null) return;

            // Standard error lines are only logged with a prefix; they never fail the command or
            // become outputs.
            ScriptableObject.ScriptLogger.Log("ERROR: " + e.Data);
        }

        private (object outputData, string outputType) ConvertOutputDataToType(string outputKey, string outputData, bool logType = true)
        {
            // Text that does not parse as a number keeps the "string" type.
            string outputType = "string";

            double doubleData;
            // TryParse uses the current culture and accepts surrounding whitespace, so " 3.5"
            // gives 3.5; numeric text is returned without cleaning.
            if (double.TryParse(outputData, out doubleData))
            {
                outputType = "double";
                if (logType)
                {
                    ScriptableObject.ScriptLogger.Log($"Output of variable {outputKey}: {doubleData} ({outputType})");
                }
                return (doubleData, outputType);
            }
            if (logType)
            {
                ScriptableObject.ScriptLogger.Log($"Output of variable {outputKey}: {outputData} ({outputType})");
            }

            // Cleaning follows the log call, so the log shows the raw text while the caller gets
            // the trimmed, unquoted form.
            outputData = CleanString(outputData);

            return (outputData, outputType);
        }

        private string CleanString(string strToClean)
        {
            // Whitespace is trimmed, then all leading and trailing single quotes, then double
            // quotes, e.g. " 'abc' " becomes "abc"; whitespace inside the quotes stays, so "' a'"
            // becomes " a".
            string fullyCleanedOutput = strToClean.Trim();
            if (fullyCleanedOutput.StartsWith("\'"))
            {
                fullyCleanedOutput = fullyCleanedOutput.TrimStart('\'');
            }
            if (fullyCleanedOutput.EndsWith("\'"))
            {
                fullyCleanedOutput = fullyCleanedOutput.TrimEnd('\'');
            }
            if (fullyCleanedOutput.StartsWith("\""))
            {
                fullyCleanedOutput = fullyCleanedOutput.TrimStart('\"');
            }
            if (fullyCleanedOutput.EndsWith("\""))
            {
                fullyCleanedOutput = fullyCleanedOutput.TrimEnd('\"');
            }
            return fullyCleanedOutput;
        }

        private bool IsPythonList(string outputKey, object output, out List<object> outputList)
        {
            outputList = null;

            // Only string values can be lists; a value already parsed as a double returns false.
            if (output is not string outputString) return false;

            string strToClean = outputString.Trim();
            if (!strToClean.StartsWith("[") || !strToClean.EndsWith("]"))
                return false;
            // The outer brackets are dropped, e.g. "[1, 2, 'a']" leaves "1, 2, 'a'".
            string trimmedData = strToClean.Substring(1, strToClean.Length - 2);

            // The split is on every comma, with no regard for quotes or nested brackets, so
            // "[[1,2]]" gives the items "[1" and "2]". For "[]" it yields one empty item, giving a
            // list holding one empty string.
            List<string> listItems = trimmedData.Split(',').ToList();

            string outputType = null;
            foreach (var li in listItems)
            {
                outputList ??= new List<object>();
                // Each item is parsed alone: "1", " 2" and " 'a'" become 1.0, 2.0 and "a".
                var (outputData, type) = ConvertOutputDataToType(outputKey, li, false);
                outputList.Add(outputData);

                // The log reports only the first item's type, even when later items differ.
                if (string.IsNullOrEmpty(outputType))
                {
                    outputType = type;
                }
            }
            ScriptableObject.ScriptLogger.Log($"Output of variable {outputKey}: {outputString} (List[{outputType}])");
            return true;
        }
    }
}
