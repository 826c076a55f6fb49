/*
 * Runs another scripting command given as one line of script text. RunTask passes the text to
 * GetAutomationParameters, which yields the matching command type, the parsed argument values and
 * the output names. It then creates that command, copies each parsed argument onto the property
 * with the same name, and runs the command through RunScriptCmdSyncWithOutputs, storing its named
 * results in OutputValues.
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
    /// Executing Inspire script commands given as text from inside Inspire IN_ scripts.
    /// </summary>
    [ExposeToScripting(Description = "Executes Inspire script command.  Arguments provided must match exact order of script command arguments.")]
    public class IN_ExecuteScriptCommand : ScriptingCommand
    {
        public IN_ExecuteScriptCommand()
        {

        }

        public IN_ExecuteScriptCommand(string scriptCmdToRun)
        {
            ScriptCommand = scriptCmdToRun;
        }

        [Input(description: "Script command to execute")]
        public string ScriptCommand { get; set; }

        [Output(description: "Output values from script command")]
        public Dictionary<string, object> OutputValues { get; private set; }

        protected override async Task RunTask()
        {
            // Null or empty text fails at once, before any parsing is attempted.
            if(string.IsNullOrEmpty(ScriptCommand))
            {
                throw new ScriptCommandException("No script command given!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            //need to add new line character for Inspire's script command parsing
            if (!ScriptCommand.EndsWith("\\n"))
            {
                ScriptCommand += "\n";
            }

            // A null CommandType means the text matched no known script command, and that is
            // reported as a failure.
            var aParams = ScriptableObject.GetAutomationParameters(new AutomationParameters() { CommandString = ScriptCommand });
            if (aParams.CommandType == null)
            {
                throw new ScriptCommandException("No Inspire script command exists that matches \'"+ScriptCommand+"\'", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            // Activator needs a public parameterless constructor on the resolved command type; the
            // new instance starts with default property values.
            var scriptCommand = (ScriptingCommand)Activator.CreateInstance(aParams.CommandType);

            if (aParams.ReturnedValues.Count > 0)
            {
                // Keys come from ReturnedValues and values from NativeValues. A key with no native
                // value, or with no public property of that name, is skipped without error and
                // leaves the property at its default.
                for (int i = 0; i < aParams.ReturnedValues.Keys.Count; i++)
                {
                    var paramName = aParams.ReturnedValues.Keys.ElementAt(i);
                    aParams.NativeValues.TryGetValue(paramName, out var paramVal);

                    //setting properties in new command
                    if (paramVal != null)
                    {
                        var propInfo = scriptCommand.GetType().GetProperty(paramName);
                        propInfo?.SetValue(scriptCommand, paramVal);
                    }
                }
            }

            List<string> outputVars = new List<string>();
            // Only the output names are passed on, and OutputValues holds whatever
            // RunScriptCmdSyncWithOutputs returns for them.
            aParams.OutputNames.ForEach(on => outputVars.Add(on.Key));
            OutputValues = await RunScriptCmdSyncWithOutputs(scriptCommand, outputVars);
        }
    }
}
