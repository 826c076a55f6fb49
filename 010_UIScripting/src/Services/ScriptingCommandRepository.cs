/*
 * Builds two name-keyed tables of scripting command types once, when the class is first used, by
 * reflecting over the assembly that defines ScriptableObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UI.BusinessLogic.Scripting;

namespace UI.Scripting.Services
{
  public static class ScriptingCommandRepository
  {
    /// <summary>
    /// Locate all classes that are derived from ScriptableCommand
    /// </summary>
    public static readonly Dictionary<string, Type> AllCommands =
        Assembly.GetAssembly(typeof(BrasaVel.Data.Base.ScriptableObject)).GetTypes().Where(
            t => (!t.IsAbstract && typeof(BrasaVel.Actions.Base.ScriptableCommand).IsAssignableFrom(t) &&
                (t.GetCustomAttribute<ExposeToScripting>() != null || t.GetCustomAttribute<DeprecatedAttribute>() != null))
                || t.GetCustomAttribute<ScriptTestClass>() != null)
            .OrderBy(t => t.Name)
            .ToDictionary(k => k.Name, v => v);

    /// <summary>
    /// Locate all classes that are derived from ScriptableCommand and are not hidden from the UI
    /// </summary>
    public static readonly Dictionary<string, Type> AllAvailableCommands =
      Assembly.GetAssembly(typeof(BrasaVel.Data.Base.ScriptableObject)).GetTypes().Where(
          t => (!t.IsAbstract && typeof(BrasaVel.Actions.Base.ScriptableCommand).IsAssignableFrom(t) &&
              (t.GetCustomAttribute<ExposeToScripting>() != null && t.GetCustomAttribute<ExposeToScripting>().HideFromUI == false
              || t.GetCustomAttribute<DeprecatedAttribute>() != null))
              || t.GetCustomAttribute<ScriptTestClass>() != null)
          .OrderBy(t => t.Name)
          .ToDictionary(k => k.Name, v => v);

  }
}
