using System;
using System.Collections.Generic;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Scripting.Base;

namespace UI.Scripting.Interfaces.Services
{
    public interface ILanguageInterpreter: IDisposable
    {
        ScriptingLanguages SupportedLanguage { get; }

        /// <summary>
        /// Output command as a formatted string ready to be logged
        /// </summary>
        /// <param name="command">Command to interpret.</param>
        /// <param name="interpretation">Interpretation of the command.</param>
        /// <returns>Boolean - false if the log string is empty.</returns>
        bool InterpretForLog(ICommandBase command, out string interpretation);

        /// <summary>
        /// Builds log text from a script key and its named values instead of from a command object.
        /// </summary>
        bool InterpretForLog(IFacade facade, string scriptKey, Dictionary<string, Object> scriptValues, out String interpretation);

        void Reset();

        /// <summary>
        /// Reverses one step of the interpreter's running count, for example when a logged entry is
        /// taken back.
        /// </summary>
        void DecrementCount();
        
        /// <summary>
        /// Lets formatting treat generic list arguments apart from other values.
        /// </summary>
        bool IsGenericList(Type type);
    }
}
