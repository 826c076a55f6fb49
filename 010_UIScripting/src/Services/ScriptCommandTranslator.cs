/*
 * Translates a UI command, a script key with values, or a known type into an IScriptingCommand. It
 * chooses the scripting type from ScriptingCommandRepository, creates it with its parameterless
 * constructor and fills it from the command or values. It returns null whenever a step fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Logging;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Scripting.Interfaces.Services;

namespace UI.Scripting.Services
{
  public class ScriptCommandTranslator : IScriptCommandTranslator
  {
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ScriptCommandTranslator");

    /// <summary>
    /// Method to return translated IScriptingCommand of the passed ICommandBase
    /// </summary>
    public IScriptingCommand GetScriptingCommand(ICommandBase cmd, Type knownScriptType = null, string scriptKey = null, Dictionary<string, object> scriptValues = null)
    {
      // Every lookup path needs at least one of the command, a known type or a script key.
      if (cmd == null && knownScriptType == null && scriptKey == null)
      {
        return null;
      }
      try
      {
        Type scriptingCmdType = null;
        // Order of precedence: a non-blank script key, then a match on the command's type, then
        // knownScriptType. An unknown key returns null.
        if (!string.IsNullOrWhiteSpace(scriptKey))
        {
          var have = ScriptingCommandRepository.AllCommands.FirstOrDefault(kvp => kvp.Key.Equals(scriptKey));
          if (have.Value != null)
          {
            scriptingCmdType = have.Value;
          }
          else
          {
            return null;
          }
        }
        else if (knownScriptType == null)
        {
          var cmdType = cmd.GetType();
          // A scripting type matches when the first generic argument of its base type is exactly
          // the command's runtime type. For example, a base Foo<BarCommand> matches only a
          // BarCommand instance, not a subclass.
          scriptingCmdType =
              ScriptingCommandRepository.AllCommands.Values.Where(v => v != null).Select(
                      command => new { command, baseArg = command.BaseType?.GetGenericArguments().FirstOrDefault() }).Where(
                      a => a.baseArg != null && a.baseArg == cmdType).Select(
                      a => a.command).FirstOrDefault();
          if (scriptingCmdType == null)
          {
            return null;
          }
        }
        else
        {
          scriptingCmdType = knownScriptType;
        }

        // Only types with a constructor that takes no parameters can be created below; public and
        // non-public constructors are both counted.
        if (scriptingCmdType.GetConstructors(System.Reflection.BindingFlags.Instance |
          System.Reflection.BindingFlags.Static |
          System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
          .All(c => c.GetParameters().Length != 0))
        {
          logger.Error($"Unable to find an empty constructor for command {scriptingCmdType.Name}; no convertible script command can be generated.");
          return null;
        }
        var convertedCmd = Activator.CreateInstance(scriptingCmdType) as IScriptingCommand;
        // When scriptValues are given, the command argument is ignored and the instance is built
        // from the values alone.
        if (scriptValues != null)
        {
          convertedCmd?.SetThisFromCommand(null, scriptValues);
        }
        else
        {
          convertedCmd?.SetThisFromCommand(cmd);
        }
        if (!convertedCmd.CommandResult)
        {
          return null;
        }
        // A mapped set command, if present, is returned in place of the converted one.
        if (convertedCmd != null && convertedCmd.MappedSetCommand != null)
        {
          convertedCmd = convertedCmd.MappedSetCommand;
        }
        return convertedCmd;
      }
      catch (Exception ex)
      {
        logger.Error($"Unable to find scripting version of {cmd}", ex);
        return null;
      }
    }
  }
}
