/*
 * Turns scripting commands into Python-style script text for the recorder log. The InterpretForLog
 * overloads translate a command or script key into an IScriptingCommand, check it with
 * ValidateCommand and, for a live command, let HasDeprecatedAttribute swap in a replacement or
 * supply a warning prefix. FormatForInterpreter then walks the constructor arguments and builds
 * two texts: a one-line constructor call and a block of property assignments. It returns one of
 * them. The shared _currentIndex numbers the script variables across calls, and Reset and
 * DecrementCount rewind that numbering.
 */
using BrasaVel.Actions;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Managers;
using UI.Scripting.Base;
using UI.Scripting.Interfaces;
using UI.Localization;
using UI.Scripting.Services;
using UI.Scripting.Shapers;
using UI.Scripting.ViewModels;
using UI.Settings;
using UI.Settings.Base;
using UI.Scripting.Interfaces.Services;

namespace UI.Scripting.Interpreters;

public class PythonInterpreter : GarsaliaLightVmBase, ILanguageInterpreter
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PythonInterpreter");
    /// <summary>
    /// Counter for script variable names, giving cmd0, cmd1 and so on; it goes up once per
    /// formatted command until Reset or DecrementCount is called.
    /// </summary>
    private int _currentIndex;
    private readonly ILanguageShaper _shaper = new PythonShaper();
    private readonly IScriptCommandTranslator _translator = new ScriptCommandTranslator();
    
    public ScriptingLanguages SupportedLanguage => ScriptingLanguages.Python;

    public string FormatForInterpreter(IFacade facade, IScriptingCommand cmd, string? deprecationText)
    {
        var scriptKey = string.Empty;
        var log = string.Empty;
        var fullReturn = string.Empty;
        if (cmd.IgnoreCommand)
        {
            // Returns before the culture profile is touched, so there is nothing to restore on
            // this path.
            return Strings.NULL_COMMAND;
        }

        string originalOutputFormato = ".";
        // The profile is shared application state, so the original separator is saved here and put
        // back before returning.
        var profile = OverwriteSettingsProfile<CultureSettings>.Instance.Current;
        if (profile != null)
        {
            originalOutputFormato =
                profile.NumberFormat.NumberDecimalSeparator;
            //Scripts need English formatting for decimals
            profile.NumberFormat.NumberDecimalSeparator =
                ".";
        }

        if (!string.IsNullOrWhiteSpace(deprecationText))
        {
            scriptKey = deprecationText;
            log = deprecationText;
        }

        // The constructor arguments drive both outputs: each one becomes a property assignment in
        // scriptKey and a positional argument in log.
        var members = CommandConstructorService.GetConstructorArguments(cmd.GetType());
        var type = cmd.GetType();

        var toggleDetails = CommandConstructorService.VerboseMode;
        // The counter goes up even when the log form is returned, so variable numbers stay in
        // order across calls.
        var localScript = $"cmd{_currentIndex++}";
        scriptKey += $"{localScript} = {type.Name}()";
        log += $"{localScript} = {type.Name}(";
        for (var index = 0; index < members.Count(); index++)
        {
            var member = members[index];
            var value = member.GetValue(cmd);
            Type? valueType = null;
            if (value != null)
            {
                Type secondaryType = value.GetType();
                // For a non-empty list, the first element's type is recorded so the multi-line
                // check can look at the items as well as the property type.
                if (IsGenericList(secondaryType) && value is IList)
                {
                    IList list = (IList)value;
                    if (list.Count == 0)
                    {
                        // An empty list is written as None in the constructor form, and its
                        // assignment line is skipped. For example, the middle of three members
                        // gives "None,", while the last gives just "None".
                        log += $"None{(!(index + 1).Equals(members.Count) ? "," : "")}";
                        continue;
                    }
                    else
                    {
                        valueType = list[0]?.GetType();
                    }
                }
            }
            var prefix = $"{localScript}.{member.Name} = ";
            scriptKey += "\n" + _shaper.FormatValue(facade, member.GetValue(cmd), true, prefix, toggleDetails);
            // Multi-line output types pass the accumulated log as the prefix to the shaper, so the
            // shaper's result replaces log instead of being appended.
            if (IsMultiLineOutputType(valueType) || IsMultiLineOutputType(member.PropertyType))
            {
                if (!string.IsNullOrWhiteSpace(deprecationText))
                {
                    log = deprecationText;
                    log += _shaper.FormatValue(facade, member.GetValue(cmd), true, log, toggleDetails);
                }
                log = _shaper.FormatValue(facade, member.GetValue(cmd), true, log, toggleDetails);
            }
            else
            {
                var blankLog = "";
                log += _shaper.FormatValue(facade, member.GetValue(cmd), true, blankLog, toggleDetails);
            }
            // Adds a comma after every argument except the last, so two members A and B give "cmd0
            // = Foo(a,b".
            log += $"{(!(index + 1).Equals(members.Count) ? "," : "")}";
        }
        var hasConstructors = CommandConstructorService.GetConstructorArguments(type).Any();
        // Finds the first method marked with RunAttribute; the script calls that method after
        // construction.
        var hasRunMethods = ReflectionHelper.GetMethods(cmd).FirstOrDefault(m => m.GetCustomAttribute<RunAttribute>() != null);
        if (hasRunMethods != null)
        {
            if (hasConstructors)
            {
                // The call is chained onto the closed constructor form, as in "cmd0 =
                // Foo(a,b).Run()". The scriptKey form always gets a separate run line.
                log = $"{log}).{hasRunMethods.Name}()\n\n";
            }
            scriptKey += $"\n{localScript}.{hasRunMethods.Name}()\n\n";
        }
        else if (hasConstructors)
        {
            log = $"{log})";
        }
        
        // With constructor arguments and verbose mode off, the compact call is returned. Otherwise
        // the assignment block is returned, for example "cmd0 = Foo()\ncmd0.A = ...\ncmd0.B =
        // ...".
        fullReturn = hasConstructors && !toggleDetails ? log : scriptKey;

        //Reset back to the original localization format if it existed at all
        if (profile != null)
        {
            profile.NumberFormat.NumberDecimalSeparator = originalOutputFormato;
        }

        return fullReturn;
    }

    public bool InterpretForLog(IFacade facade, string scriptKey, Dictionary<string, object> scriptValues, out string interpretation)
    {
        // Builds the command from the script key and its stored values rather than from a live
        // command object.
        var command = _translator.GetScriptingCommand(null, null, scriptKey, scriptValues);
        var commandString = "None";
        var commandDescription = "None";
        // The "None" strings only fill the error log and message if the translation fails.
        if (!ValidateCommand(command, commandString, commandDescription, out interpretation))
            return false;

        if (command.IgnoreCommand)
        {
            interpretation = Strings.NULL_COMMAND;
            return true;
        }

        interpretation = FormatForInterpreter(facade, command, string.Empty);
        return true;
    }

    public bool InterpretForLog(ICommandBase command, out string interpretation)
    {
        var scriptCommand = _translator.GetScriptingCommand(command);
        if (!ValidateCommand(scriptCommand, command.ToString()!, command.Description, out interpretation))
            return false;

        IScriptingCommand? newCmd = null;
        // A replacement command is used only when the deprecation lookup produced one; otherwise
        // the original is formatted, with any removal warning as its prefix.
        if (HasDeprecatedAttribute(command, scriptCommand, out var deprecationText, out newCmd))
        {
            if (newCmd != null)
            {
                scriptCommand = newCmd;
            }
        }
        interpretation = FormatForInterpreter(command.Facade, scriptCommand, deprecationText);
        return true;
    }

    /// <summary>
    /// Determines whether [is generic list] [the specified type].
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns></returns>
    public bool IsGenericList(Type type)
    {
        // Only the interfaces the type implements are inspected. For example, List<int> matches
        // through IList<int>, while string, which only implements IEnumerable<char>, does not.
        if (type == null) { throw new ArgumentNullException("type"); }

        foreach (Type intType in type.GetInterfaces())
        {
            if (intType.IsGenericType)
            {
                if (intType.GetGenericTypeDefinition() == typeof(ICollection<>)
                    || intType.GetGenericTypeDefinition() == typeof(IList<>))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Runs three checks in order, each giving the same cannot-translate message: the command
    /// exists, it reports a successful CommandResult, and a multi-constructor command has a
    /// preferred constructor.
    /// </summary>
    private bool ValidateCommand(IScriptingCommand? cmd, string commandString,
        string? commandDescription, out string interpretation)
    {
        interpretation = string.Empty;
        if (cmd == null)
        {
            logger.Error("No scriptable command found for " + commandString + ". Cannot add to log");
            interpretation = string.Format(CommandStrings.__Command__Cannot_Translate, commandDescription) + "\n\n";
            return false;
        }

        if (!cmd.CommandResult)
        {
            logger.Error($"Scriptable command {cmd} is invalid for {commandString}. Cannot add to log");
            interpretation = string.Format(CommandStrings.__Command__Cannot_Translate, commandDescription) + "\n\n";
            return false;
        }

        if (((ScriptableCommand)cmd).IsMultiConstructor && String.IsNullOrWhiteSpace(((ScriptableCommand)cmd).PreferredConstructor))
        {
            logger.Error($"Scriptable command {cmd} is a multi-constructor command without a Preferred constructor.  Invalid condition.");
            interpretation = string.Format(CommandStrings.__Command__Cannot_Translate, commandDescription) + "\n\n";
            return false;
        }

        return true;
    }

    private bool IsMultiLineOutputType(Type? type)
    {
        // A null type gives false, because IsAssignableFrom returns false for null.
        if (typeof(IMultiLineOutput).IsAssignableFrom(type))
        {
            return true;
        }
        return false;
    }

    private bool HasDeprecatedAttribute(ICommandBase command, IScriptingCommand cmd, out string? deprecationText, out IScriptingCommand? newCmd)
    {
        deprecationText = string.Empty;
        newCmd = null;
        var scriptingTypes = new List<Type>();
        // When the command's direct base type is generic, its generic argument is checked;
        // otherwise the check moves one level further up the inheritance chain.
        if (cmd.GetType().BaseType != null && cmd.GetType().BaseType!.GetGenericArguments().Length > 0)
        {
            scriptingTypes = ScriptingCommandRepository.AllCommands.Values
                .Where(v => v == cmd.GetType())
                .Select(scriptcommand => new { scriptcommand, baseArg = scriptcommand.BaseType?.GetGenericArguments().FirstOrDefault() })
                .Where(a => a.baseArg != null)
                .Select(a => a.scriptcommand)
                .ToList();
        }
        else
        {
            scriptingTypes = ScriptingCommandRepository.AllCommands.Values
                .Where(v => v == cmd.GetType())
                .Select(scriptcommand => new { scriptcommand, baseArg = scriptcommand.BaseType?.BaseType?.GetGenericArguments().FirstOrDefault() })
                .Where(a => a.baseArg != null)
                .Select(a => a.scriptcommand)
                .ToList();
        }
        // Of the deprecated matches, the attribute with the latest DeprecationDate wins.
        var attr = scriptingTypes
            .Select(match => new { match, attr = match.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute })
            .Where(a => a.attr != null)
            .OrderByDescending(a => a.attr!.DeprecationDate)
            .Select(a => a.attr)
            .FirstOrDefault();

        if (attr == null) return false;

        // Removal only sets a warning line. Replacement and Augment look up SuggestedTarget in the
        // repository and translate the live command into that type. The method returns true for
        // any attribute found, even with no replacement.
        switch (attr.ReasonForDeprecation)
        {
            case DeprecationReason.Removal:
                deprecationText = "#FOLLOWING COMMAND HAS BEEN DEPRECATED: Will be removed." + System.Environment.NewLine;
                break;
            case DeprecationReason.Replacement:
                newCmd = _translator.GetScriptingCommand(command, ScriptingCommandRepository.AllCommands[(attr.SuggestedTarget)]);
                break;
            case DeprecationReason.Augment:
                newCmd = _translator.GetScriptingCommand(command, ScriptingCommandRepository.AllCommands[attr.SuggestedTarget]);
                break;
        }
        return true;
    }
    public void Reset()
    {
        _currentIndex = 0;
    }

    public void DecrementCount()
    {
        _currentIndex--;
    }
}
