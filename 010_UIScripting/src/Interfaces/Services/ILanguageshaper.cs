using System;
using System.Collections.Generic;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Scripting.Base;
using UI.Scripting.Services;

namespace UI.Scripting.Interfaces.Services
{
    public interface ILanguageShaper
    {
        ScriptingLanguages SupportedLanguage { get; }

        // for method blocks, returns the appropriate start character(s)
        // For Python, this is (
        string MethodOpen { get; }
        
        // for method blocks, returns the appropriate close character(s)
        // For Python, this is )
        string MethodClose { get; }

        // the separator charactor(s) used to split arguments in method block
        // for Python this is ,
        string ArgumentSeparator { get; }

        // the string for an empty method block ("No [arguments] Accepted")
        // for Python this is ()
        string EmptyMethod { get; }

        // this returns the formatted version of the given code string
        string FormatString(string input);

        // this returns the formatted version of the given value
        string FormatValue(IFacade facade, Object value, bool recorder = false, String startingString = "", bool verboseFormat = true);

        // these functions are used for parsing the script to determine whether a command is potentially
        // the one being edited.

        bool CommandCouldGoAtEnd(string code);

        /// <summary>
        /// On a match, inObjectMatch receives the object type whose attributes fit the end of code.
        /// </summary>
        bool INObjectCouldGoAtEnd(string code, Dictionary<Type, List<ScriptAttribute>> inObjectMap, out Type inObjectMatch);

        // while typing the arguments to a method, this block would be open.
        bool MethodArgumentsCouldGoAtEnd(string code, out string commandMatch);
        
        // this says whether valid tokens have been entered for a new method or property
        bool MethodOrPropertyCouldGoAtEnd(string code, out string commandMatch);

        /// <summary>
        /// Resolves the right-hand side of an assignment, following linkedVars and recording the
        /// steps taken in resolvePath.
        /// </summary>
        void GetEqualitySegment(string code, Dictionary<string, string> linkedVars, List<string> resolvePath, out string commandMatch);
        
        /// <summary>
        /// Reports the command, and the property within it, whose value is being typed at the end
        /// of code.
        /// </summary>
        bool ValueCouldGoAtEnd(string code, out string commandMatch, out string propertyMatch);

        // this returns the formatted version of the given method for the script view/scripting
        // it will use the given value for the method argument
        // pass in the current value for the script and whether it's being captured for recording or for scripting
        string FormatMethod(IFacade facade, string script, bool recording, bool havemore, Object value, Type argumentType);

        // these identify the tokens immediately adjacent to the cursor, which we need for eg: codecompletion
        bool FindLastOpenCommand(string code, out string name);

        /// <summary>
        /// Try to find a block in the code that has already been closed
        /// </summary>
        /// <param name="code">active code that we are parsing</param>
        /// <param name="name">the name of the sub command</param>
        bool FindLastClosedCommand(string code, out string name);

        /// <summary>
        /// Returns the text to write before and after a value of the given type when it is
        /// formatted for scripts.
        /// </summary>
        string PrefixForType(Type propPropertyType);
        string SuffixForType(Type propPropertyType);

        /// <summary>
        /// Lets the debugger skip lines that cannot carry a breakpoint, such as blank or
        /// comment-only lines.
        /// </summary>
        bool IsLineExecutable(string line);
    }
}
