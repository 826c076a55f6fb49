/*
 * Finds uses of deprecated scripting API members in Python script text and reports them. Setup
 * fills DeprecationList by reflecting over the command repository and the code-completion
 * attribute maps. Each entry maps a DeprecatedAttribute, whose DeprecationString is set to the
 * command, method or property name, to the types that declare it. HasDeprecatedText searches the
 * script for each entry, skipping matches that follow '#' on the same line, checks the surrounding
 * text for each kind, tallies hits by reason and, outside unit tests, shows a summary dialog.
 * OnTraceback repeats the scan once per imported module file until OnExecutionFinished, and the
 * counters keep adding up until ClearDeprecations resets them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using IronPython.Runtime.Exceptions;
using GARSALIA.Core;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.Scripting.Interfaces.Services;
using UI.Scripting.ViewModels;
using UI.Scripting.Services;
using UI.Scripting.Wpf.Controls;
using UI.Injection;
using System.Composition;

namespace UI.Scripting.Wpf.Services
{
    #region TextPreProcessor

    /// <summary>
    /// Exported through System.Composition as IDeprecationManager. Setup must run before
    /// HasDeprecatedText or DetailsByType, because both read DeprecationList without creating it.
    /// </summary>
    [Export(typeof(IDeprecationManager))]
    public class TextPreProcessor : IDeprecationManager
    {
        #region Members

        /// <summary>
        /// Static, so concurrent Setup calls on any instance run one at a time; the scanning
        /// methods do not take this lock.
        /// </summary>
        private static readonly object _locker = new object();

        /// <summary>
        /// Maps each deprecation attribute to the types it applies to. Method and property keys are
        /// merged by DeprecationString through AttributeAlreadyRegistered, so a property deprecated
        /// on two types has one key whose list holds both types. Null until a Setup step creates
        /// it.
        /// </summary>
        public Dictionary<DeprecatedAttribute, List<System.Type>> DeprecationList;

        /// <summary>
        /// Text given to the last HasDeprecatedText call; ClearDeprecations sets it back to null.
        /// </summary>
        public string ScriptText { get; private set; }

        /// <summary>
        /// Hits whose reason is Removed. It adds up across HasDeprecatedText calls, imported
        /// modules included, until ClearDeprecations.
        /// </summary>
        public int RemovedCount { get; private set; }

        /// <summary>
        /// Hits whose reason is Renamed, added up the same way as RemovedCount.
        /// </summary>
        public int RenamedCount { get; private set; }

        /// <summary>
        /// Hits whose reason is Replaced, added up the same way as RemovedCount.
        /// </summary>
        public int ReplacedCount { get; private set; }

        /// <summary>
        /// True when the summary dialog closed with Cancel; reset at the start of every
        /// HasDeprecatedText call.
        /// </summary>
        public bool CancelledOperation { get; private set; }

        /// <summary>
        /// Module files already scanned from tracebacks in the current run, so each one is checked
        /// only once; OnExecutionFinished clears it.
        /// </summary>
        private List<string> importedLibFiles = new List<string>();
        #endregion

        #region .ctor

        public TextPreProcessor()
        {

        }
        #endregion

        #region IDeprecationManager Members

        /// <summary>
        /// The order matters. Commands come first because GetDeprecatedCommands creates
        /// DeprecationList, and AddDeprecatedItemsByType leaves out command names already
        /// registered. Constructors come last because that step assumes the dictionary exists.
        /// </summary>
        public void Setup()
        {
            lock (_locker)
            {
                GetDeprecatedCommands();
                GetDeprecatedMethods();
                GetDeprecatedProperties();
                GetDeprecatedConstructors();
            }
        }

        /// <summary>
        /// Registers each command type that carries a DeprecatedAttribute, keyed by that attribute
        /// with DeprecationString set to the command's repository key.
        /// </summary>
        private void GetDeprecatedCommands()
        {
            // Pairs each command entry with its DeprecatedAttribute, which is null when absent,
            // and keeps only the deprecated ones.
            var deprecationList = ScriptingCommandRepository.AllCommands.Select(cmd => new
                                                                                        {
                                                                                            cmd,
                                                                                            dAttr =
                                                                                                cmd.Value.
                                                                                                GetCustomAttribute(
                                                                                                    typeof (
                                                                                                        DeprecatedAttribute))
                                                                                                as DeprecatedAttribute
                                                                                        }).
                    Where(a => a.dAttr != null)
                    .Select(a => new
                    {
                        CommandName = a.cmd.Key,
                        CommandType = a.cmd.Value,
                        DAttribute = a.dAttr
                    });
            if (DeprecationList == null)
            {
                DeprecationList = new Dictionary<DeprecatedAttribute, List<System.Type>>();
            }
            foreach (var dep in deprecationList)
            {
                // The search text becomes the command name as written in scripts, not the type
                // name.
                dep.DAttribute.DeprecationString = dep.CommandName;
                // Dictionary.Add throws ArgumentException if an equal key is already present.
                DeprecationList.Add(dep.DAttribute, new List<Type>() { dep.CommandType });
            }
        }

        /// <summary>
        /// Registers the deprecated constructors of every command type, one key per constructor
        /// attribute. DeprecationString is set to the command name, so the scan finds the name and
        /// then parses its call arguments.
        /// </summary>
        private void GetDeprecatedConstructors()
        {
            // Builds, for each command, a deferred query of its deprecated constructors. ToList
            // materializes only the outer list, so the reflection over constructors runs inside
            // the loop below.
            var deprecationList = ScriptingCommandRepository.AllCommands.Select(c => new
            {
                cArgs =
                    (from constructors in ReflectionHelper.GetConstructors(c.Value)
                     select new
                     {
                         constructors,
                         dAttr =
                                  constructors.GetCustomAttribute(
                                      typeof(DeprecatedAttribute))
                                  as DeprecatedAttribute
                     }
                        ).
                        Where(a => a.dAttr != null)
                        .Select(a => new
                        {
                            CommandName = c.Key,
                            CommandType = c.Value,
                            DAttribute = a.dAttr
                        })
            }).ToList();
            foreach (var dep in deprecationList)
            {
                if (dep.cArgs != null)
                {
                    foreach (var n in dep.cArgs)
                    {
                        n.DAttribute.DeprecationString = n.CommandName;
                        // Unlike methods and properties, constructor keys are not merged by name;
                        // each attribute gets its own entry with a single type.
                        DeprecationList.Add(n.DAttribute, new List<Type>() { n.CommandType });
                    }
                }
            }
        }

        /// <summary>
        /// Method-level deprecations, found through the completion attributes of the available
        /// commands and of the in-object types.
        /// </summary>
        private void GetDeprecatedMethods()
        {
            AddDeprecatedItemsByType(ScriptAttribute.ScriptAttributeType.Method);
        }

        private void GetDeprecatedProperties()
        {
            // Plain, in-sequence and in-object properties are handled as three passes, and all
            // three take the property branches below.
            AddDeprecatedItemsByType(ScriptAttribute.ScriptAttributeType.Property);
            AddDeprecatedItemsByType(ScriptAttribute.ScriptAttributeType.InSeqProperty);
            AddDeprecatedItemsByType(ScriptAttribute.ScriptAttributeType.InObjectProperty);
        }

        /// <summary>
        /// Returns null without touching DeprecationList when the completion map is empty.
        /// Otherwise it collects the completion attributes marked deprecated that are of kind
        /// attrType. It then reflects over each owning type for members carrying
        /// DeprecatedAttribute and merges them into DeprecationList. The returned map groups the
        /// matched completion attributes by command key or type name; Setup ignores it.
        /// </summary>
        private Dictionary<string, List<ScriptAttribute>> AddDeprecatedItemsByType(ScriptAttribute.ScriptAttributeType attrType)
        {
            if (CodeCompletionService.CommandToScriptAttributes.Count == 0)
            {
                return null;
            }
            // Copied into a list so deprecated commands can be removed without changing the
            // repository's keys.
            var neededCommands = ScriptingCommandRepository.AllAvailableCommands.Keys.ToList();
            if (DeprecationList == null)
            {
                DeprecationList = new Dictionary<DeprecatedAttribute, List<System.Type>>();
            }

            // Commands already registered as deprecated, whose name is some key's
            // DeprecationString, are dropped so their members are not added again. Example: if
            // command Foo is deprecated, its key has DeprecationString "Foo" and Foo is left out
            // here.
            var excludedCommands = new List<string>();
            foreach (var cc in neededCommands)
            {
                foreach (var d in DeprecationList.Keys)
                {
                    if (d.DeprecationString == cc)
                    {
                        excludedCommands.Add(cc);
                    }
                }
            }
            if (excludedCommands.Any())
            {
                foreach (var excluded in excludedCommands)
                {
                    neededCommands.Remove(excluded);
                }
            }
            // For each remaining command, flattens its completion attributes and keeps those that
            // are deprecated and of the requested kind. OriginType is the command's type taken
            // from the repository.
            var targets =
                neededCommands.Select(cmdKey => new { cmdKey, cmdValue = ScriptingCommandRepository.AllAvailableCommands[cmdKey] })
                    .SelectMany(
                    a => CodeCompletionService.CommandToScriptAttributes[a.cmdKey],
                    (a, attr) => new
                    {
                        a,
                        attr
                    })
                    .Where(a => a.attr != null && a.attr.IsDeprecated && a.attr.AttributeType == attrType)
                    .Select(a => new
                    {
                        TypeKey = a.a.cmdKey,
                        ScriptAttribute = a.attr,
                        OriginType = a.a.cmdValue
                    }).ToList();
            //now we get all our inobject and inseq types
            var outKeyTypes = CodeCompletionService.InObjectMapToScriptAttribute.Keys.ToList();

            // Same selection over the in-object attribute map, whose keys are types. inKey and
            // outKey are the same type, and TypeKey is its simple Name.
            var targetTypes =
                outKeyTypes.Select(outKey => new { outKey, inKey = outKey })
                    .SelectMany(a => CodeCompletionService.InObjectMapToScriptAttribute[a.inKey], (a, attr) => new
                    {
                        a,
                        attr
                    })
                    .Where(a => a.attr != null && a.attr.IsDeprecated && a.attr.AttributeType == attrType)
                    .Select(a => new
                    {
                        TypeKey = a.a.inKey.Name,
                        ScriptAttribute = a.attr,
                        OriginType = a.a.outKey
                    }).ToList();
            // Groups matched completion attributes by key, so several attributes of one command
            // end up in one list.
            var retVal = new Dictionary<string, List<ScriptAttribute>>();
            foreach (var targetType in targets)
            {
                List<ScriptAttribute> sList;
                if (retVal.TryGetValue(targetType.TypeKey, out sList))
                {
                    sList.Add(targetType.ScriptAttribute);
                }
                else
                {
                    retVal.Add(targetType.TypeKey, new List<ScriptAttribute>() { targetType.ScriptAttribute });
                }
                // For each target the whole OriginType is reflected, not just the matched member,
                // so a type with several matches is scanned several times. The Contains checks
                // below keep a merged key's type list free of repeats.
                IEnumerable<dynamic> definitions = null;
                if (attrType == ScriptAttribute.ScriptAttributeType.Method)
                {
                    // Methods of the type that carry DeprecatedAttribute, projected through
                    // dynamic.
                    definitions = from dmethod in ReflectionHelper.GetMethods(targetType.OriginType)
                                  let dattr = dmethod.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute
                                  where dattr != null
                                  select new
                                  {
                                      TargetAttribute = dattr,
                                      MethodName = dmethod.Name
                                  };

                    DeprecatedAttribute dAttr = null;
                    foreach (var def in definitions.ToList())
                    {
                        // The name is set before the lookup because AttributeAlreadyRegistered
                        // matches on DeprecationString.
                        def.TargetAttribute.DeprecationString = def.MethodName;
                        // An existing key with the same name gains this type; otherwise the
                        // attribute becomes a new key.
                        if (AttributeAlreadyRegistered(def.TargetAttribute, out dAttr))
                        {
                            if (!DeprecationList[dAttr].Contains(targetType.OriginType))
                            {
                                DeprecationList[dAttr].Add(targetType.OriginType);
                            }
                        }
                        else
                        {
                            DeprecationList.Add(def.TargetAttribute, new List<Type>() { targetType.OriginType });
                        }
                    }
                }
                if (attrType == ScriptAttribute.ScriptAttributeType.Property ||
                    attrType == ScriptAttribute.ScriptAttributeType.InObjectProperty ||
                    attrType == ScriptAttribute.ScriptAttributeType.InSeqProperty)
                {
                    // Properties of the type that carry DeprecatedAttribute, materialized so their
                    // names can be set before merging.
                    var propDefinitions = (from dproperty in ReflectionHelper.GetProperties(targetType.OriginType)
                                           let dattr = dproperty.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute
                                           where dattr != null
                                           select new
                                           {
                                               TargetAttribute = dattr,
                                               PropertyName = dproperty.Name
                                           }).ToList();
                    // Every property attribute gets its name before any merge, so all comparisons
                    // in the loop below use member names.
                    propDefinitions.ForEach(dp => { dp.TargetAttribute.DeprecationString = dp.PropertyName; });
                    foreach (var def in propDefinitions)
                    {
                        if (AttributeAlreadyRegistered(def.TargetAttribute, out var dAttr))
                        {
                            if (!DeprecationList[dAttr].Contains(targetType.OriginType))
                            {
                                DeprecationList[dAttr].Add(targetType.OriginType);
                            }
                        }
                        else
                        {
                            DeprecationList.Add(def.TargetAttribute, new List<Type>() { targetType.OriginType });
                        }
                    }
                }
                // Constructor attributes are added without a name and without merging, each as its
                // own key.
                if (attrType == ScriptAttribute.ScriptAttributeType.Constructor)
                {
                    var constructorList = (from dconstructor in ReflectionHelper.GetConstructors(targetType.OriginType)
                                           let dattr = dconstructor.GetCustomAttribute(typeof(DeprecatedAttribute))
                                             as DeprecatedAttribute
                                           where dattr != null
                                           select dattr).
                        ToList();
                    foreach (var cons in constructorList)
                    {
                        DeprecationList.Add(cons, new List<Type>() { targetType.OriginType });
                    }
                }
            }

            // Second pass, over in-object types, with the same grouping and merging. Methods and
            // properties share one loop through defines, and the property name is carried in
            // MethodName.
            foreach (var targetType in targetTypes)
            {
                List<ScriptAttribute> sList;
                if (retVal.TryGetValue(targetType.TypeKey, out sList))
                {
                    sList.Add(targetType.ScriptAttribute);
                }
                else
                {
                    retVal.Add(targetType.TypeKey, new List<ScriptAttribute>() { targetType.ScriptAttribute });
                }

                IEnumerable<dynamic> defines = null;
                if (attrType == ScriptAttribute.ScriptAttributeType.Method)
                {
                    defines = from dmethod in ReflectionHelper.GetMethods(targetType.OriginType)
                              let dattr = dmethod.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute
                              where dattr != null
                              select new
                              {
                                  TargetAttribute = dattr,
                                  MethodName = dmethod.Name
                              };
                }

                if (attrType == ScriptAttribute.ScriptAttributeType.Property ||
                    attrType == ScriptAttribute.ScriptAttributeType.InObjectProperty ||
                    attrType == ScriptAttribute.ScriptAttributeType.InSeqProperty)
                {
                    defines = from dproperty in ReflectionHelper.GetProperties(targetType.OriginType)
                              let dattr = dproperty.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute
                              where dattr != null
                              select new
                              {
                                  TargetAttribute = dattr,
                                  MethodName = dproperty.Name
                              };
                }

                // defines stays null for kinds other than method and property, so nothing is added
                // for those kinds.
                if (defines != null)
                {
                    DeprecatedAttribute dAttr = null;
                    foreach (var define in defines)
                    {
                        define.TargetAttribute.DeprecationString = define.MethodName;
                        if (AttributeAlreadyRegistered(define.TargetAttribute, out dAttr))
                        {
                            if (!DeprecationList[dAttr].Contains(targetType.OriginType))
                            {
                                DeprecationList[dAttr].Add(targetType.OriginType);
                            }
                        }
                        else
                        {
                            DeprecationList.Add(define.TargetAttribute, new List<Type>() { targetType.OriginType });
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Maps a deprecation to the text searched for in the script. Property names get a leading
        /// dot so only member access matches: DeprecationString "Size" is searched as ".Size".
        /// Commands, methods and constructors use the bare name, and any other kind throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private string GetSearchString(DeprecatedAttribute deprecation)
        {
            switch (deprecation.DeprecationType)
            {
                case DeprecationType.Command:
                case DeprecationType.Method:
                case DeprecationType.Constructor:
                    return deprecation.DeprecationString;
                case DeprecationType.Property:
                    return "." + deprecation.DeprecationString;
                default:
                    throw new ArgumentOutOfRangeException();
            }

        }

        /// <summary>
        /// Returns the next position of searchString that is not in a comment, or -1 if there is
        /// none. Pass -1 to start at the beginning; otherwise the search resumes just past the
        /// previous match. Example: in "x #Foo" searching "Foo", index 3 is found, the '#' at 2
        /// marks it as commented, the next start 6 is at the end, so -1 is returned.
        /// </summary>
        private int GetNextValidUsage(string scriptText, string searchString, int index)
        {
            var isRemStart = false;
            do
            {
                if (index == -1)
                {
                    index = 0;
                }
                else
                {
                    index += searchString.Length;
                }
                // Stops once the resume position reaches the end; IndexOf throws for a start index
                // beyond the string's length.
                if (index >= scriptText.Length)
                {
                    return -1;
                }
                index = scriptText.IndexOf(searchString, index, StringComparison.Ordinal);
                if (index == -1)
                {
                    return -1;
                }
                isRemStart = false;
                // Walks back to the previous newline. A '#' anywhere before the match on that line
                // makes it a comment hit, and the loop searches again.
                for (var iPos = index - 1; iPos >= 0; iPos--)
                {
                    var ch = scriptText[iPos];
                    if (ch == '\n')
                        break;
                    if (ch == '#')
                    {
                        isRemStart = true;
                        break;
                    }
                }

            } while (isRemStart);


            return index;
        }

        /// <summary>
        /// Scans scriptText for every registered deprecation, adds to the counters, and returns
        /// true when any counter is above zero. The counters are not reset here, so hits from an
        /// earlier call without ClearDeprecations also make this return true. map is built by the
        /// facade on the first property hit and reused for the rest of the scan.
        /// </summary>
        public async Task<bool> HasDeprecatedText(IFacade facade, string scriptText, bool importedModuleText = false, string modulePath = null)
        {
            // Reset for every scan, unlike the counters.
            CancelledOperation = false;
            ScriptText = scriptText;
            Dictionary<string, CommandItem> map = null;
            foreach (var deprecation in DeprecationList.Keys)
            {
                var searchString = GetSearchString(deprecation);
                var idx = GetNextValidUsage(scriptText, searchString, -1);
                while (idx != -1)
                {
                    switch (deprecation.DeprecationType)
                    {
                        case DeprecationType.Command:
                        case DeprecationType.Method:
                            var isMethod = false;

                            // A command or method hit counts only as a call, so the next
                            // non-whitespace character must be '('. Example: "Foo (x)" counts,
                            // while "Foo.x" and a "Foo" at the end of the text do not.
                            for (var iPos = idx + searchString.Length; iPos < scriptText.Length; iPos++)
                            {
                                var ch = scriptText[iPos];
                                if (!Char.IsWhiteSpace(ch))
                                {
                                    if (ch != '(')
                                        break;
                                    isMethod = true;
                                    break;
                                }
                            }
                            if (isMethod)
                            {
                                // Any other reason leaves the counters unchanged.
                                switch (deprecation.ReasonForDeprecation)
                                {
                                    case DeprecationReason.Renamed:
                                        RenamedCount++;
                                        break;
                                    case DeprecationReason.Removed:
                                        RemovedCount++;
                                        break;
                                    case DeprecationReason.Replaced:
                                        ReplacedCount++;
                                        break;
                                }
                            }
                            break;
                        case DeprecationType.Property:
                            // Built once per scan; it maps variable names in the script to command
                            // items.
                            if (map == null)
                            {
                                map = facade.PopulateMapAndReturnVariables(scriptText);
                            }

                            var deprecatedObjectTypesForCommand = DeprecationList[deprecation];
                            // A property name at the very end of the text is not counted.
                            if (idx + searchString.Length >= scriptText.Length)
                            {
                                break;
                            }
                            var nextChar = scriptText[idx + searchString.Length];
                            // The property name must be followed by '.', a space, ')' or '\r', so
                            // ".Size" does not match inside ".SizeX".
                            if (nextChar != '.' && nextChar != ' ' && nextChar != ')' && nextChar != '\r')
                            {
                                break;
                            }
                            // Walks back over letters and digits to find the variable before the
                            // dot. Example: in "obj1.Size)" with idx 4, the walk stops at -1,
                            // startIndex becomes 0 and the name is "obj1". If there is no name at
                            // all, startIndex equals idx and there is no hit.
                            var startIndex = idx - 1;
                            while (startIndex >= 0 &&
                                   Char.IsLetterOrDigit(scriptText[startIndex]))
                            {
                                startIndex--;
                            }
                            startIndex++;
                            if (startIndex == idx)
                                break;
                            var objectInstanceName = scriptText.Substring(startIndex, idx - startIndex);
                            CommandItem commandItem;
                            // The variable must be in the facade's map, and its command item's
                            // Name must equal the Name of one of the types registered for this
                            // deprecation. Otherwise the property belongs to another object and is
                            // ignored.
                            if (objectInstanceName.Length == 0 || !map.TryGetValue(objectInstanceName, out commandItem))
                                break;
                            if (commandItem == null ||
                                deprecatedObjectTypesForCommand.FirstOrDefault(v => v.Name.Equals(commandItem.Name)) == null)
                            {
                                break;
                            }

                            switch (deprecation.ReasonForDeprecation)
                            {
                                case DeprecationReason.Renamed:
                                    RenamedCount++;
                                    break;
                                case DeprecationReason.Removed:
                                    RemovedCount++;
                                    break;
                                case DeprecationReason.Replaced:
                                    ReplacedCount++;
                                    break;
                            }
                            break;
                        case DeprecationType.Constructor:
                            // Parses the text inside "Name(...)" into argument strings. An empty
                            // list means the name was not followed by '('.
                            var listArguments = GetConstructorListArgumentsFromSearchString(scriptText, searchString, idx);
                            if (listArguments.HasElements())
                            {
                                List<ConstructorInfo> deprecatedConstructors = null;
                                // For each registered type, gathers its deprecated constructors
                                // whose DeprecatedConstructor is null or equal to this key's. The
                                // loop stops early at a type with none, and the list kept comes
                                // from the last type examined.
                                foreach (var d in DeprecationList[deprecation])
                                {
                                    deprecatedConstructors = (from constructor in d.GetConstructors()
                                                              let dattr = constructor.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute
                                                              where dattr != null &&
                                                              (dattr.DeprecatedConstructor == null ||
                                                              (dattr.DeprecatedConstructor != null && dattr.DeprecatedConstructor.Equals(deprecation.DeprecatedConstructor)))
                                                              select constructor).ToList();
                                    if (!deprecatedConstructors.HasElements())
                                        break;
                                }
                                if (deprecatedConstructors.HasElements())
                                {
                                    // Every constructor whose parameter count and kinds fit the
                                    // script arguments adds one, so one script call can count more
                                    // than once when several overloads fit.
                                    var result = MatchScriptArgsToDeprecatedConstructor(deprecatedConstructors, listArguments);
                                    if (result.success)
                                    {
                                        switch (deprecation.ReasonForDeprecation)
                                        {
                                            case DeprecationReason.Renamed:
                                                RenamedCount += result.ctors.Count;
                                                break;
                                            case DeprecationReason.Removed:
                                                RemovedCount += result.ctors.Count;
                                                break;
                                            case DeprecationReason.Replaced:
                                                ReplacedCount += result.ctors.Count;
                                                break;
                                        }
                                    }
                                }
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    // Continues past this match; comment hits are skipped inside
                    // GetNextValidUsage.
                    idx = GetNextValidUsage(scriptText, searchString, idx);
                }
            }

            // These counters include earlier scans since the last ClearDeprecations.
            if (RenamedCount > 0 || ReplacedCount > 0 || RemovedCount > 0)
            {
                // Under unit tests no dialog is shown, and the method still returns true.
                if (!Globals.InUnitTest)
                {
                    // The dialog appears only when the resolved script runner is the main
                    // scripting view model, which supplies the parent window and the current file.
                    // Otherwise true is returned with no UI.
                    var runner = IoC.Current.Container.GetInstance<UI.Interfaces.IScriptRunner>();
                    if (runner != null)
                    {
                        var editor = runner as UI.Scripting.ViewModels.MainScriptingViewModel;
                        if (editor != null)
                        {
                            var parentWindow = editor.EditorWindow;
                            // When called from OnTraceback, IsImportedModule and
                            // ImportedModulePath mark the text as an imported module and give its
                            // path.
                            var dialog = new DeprecationSummaryViewModel(parentWindow, this) { FilePath = editor.CurrentFile, IsImportedModule = importedModuleText, ImportedModulePath = modulePath };
                            await dialog.Show();
                            CancelledOperation = dialog.DialogResult == DialogButton.Cancel;
                            return true;
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds user-facing rows for the deprecations of one kind and reason found in scriptText.
        /// Matching here uses plain Contains on the text, without the comment skipping and context
        /// checks of HasDeprecatedText. details is assigned first and stays empty when no
        /// registered deprecation has this kind and reason.
        /// </summary>
        public void DetailsByType(string scriptText, DeprecationType dType, DeprecationReason reason, out List<DeprecationDetails> details)
        {
            details = new List<DeprecationDetails>();
            var embeddedDeprecations = DeprecationList.Where(
                kvp => (kvp.Key.DeprecationType == dType && kvp.Key.ReasonForDeprecation == reason)).ToList();
            if (!embeddedDeprecations.Any())
                return;
            var kvP = embeddedDeprecations.First();
            var sampleType = kvP.Value.First();
            switch (dType)
            {
                case DeprecationType.Command:
                    foreach (var deprecation in DeprecationList.Where(
                        d => (d.Key.DeprecationType == DeprecationType.Command && d.Key.ReasonForDeprecation == reason)).ToList())
                    {
                        // A command entry is listed when the script contains the Name of any of
                        // its registered types. This checks the type's name rather than the
                        // command name, and adds one row per deprecation.
                        foreach (var t in deprecation.Value)
                        {
                            if (scriptText.Contains(t.Name))
                            {
                                details.Add(new DeprecationDetails(deprecation.Key.DeprecationString, "Command",
                                    deprecation.Key.SuggestedTarget, false, ""));
                                break;
                            }
                        }
                    }
                    break;
                case DeprecationType.Method:

                    foreach (var deprecation in DeprecationList.Where(
                        d => (d.Key.DeprecationType == DeprecationType.Method && d.Key.ReasonForDeprecation == reason)).ToList())
                    {
                        // Method rows likewise test for an owning type's Name in the text and stop
                        // at the first type found.
                        foreach (var t in deprecation.Value)
                        {
                            if (scriptText.Contains(t.Name))
                            {
                                details.Add(new DeprecationDetails(deprecation.Key.DeprecationString, "Method",
                                    deprecation.Key.SuggestedTarget, false, ""));
                                break;
                            }
                        }
                    }
                    break;
                case DeprecationType.Property:
                    foreach (var deprecation in embeddedDeprecations)
                    {
                        var c = deprecation.Value;
                        var propertyName = "." + deprecation.Key.DeprecationString;
                        // With one owning type the row is just the dotted property name. With
                        // several, each owning type named in the text gets its own row as
                        // "Type().Prop"; for example, type Foo and property Size give
                        // "Foo().Size".
                        if (c.Count == 1)
                        {
                            if (scriptText.Contains(propertyName))
                            {
                                details.Add(new DeprecationDetails(propertyName, "Property",
                                    deprecation.Key.SuggestedTarget, false, ""));
                            }
                        }
                        else
                        {
                            foreach (var t in c)
                            {
                                if (scriptText.Contains(t.Name) && scriptText.Contains(propertyName))
                                {
                                    details.Add(new DeprecationDetails(t.Name + "()" + propertyName, "Property",
                                        deprecation.Key.SuggestedTarget, false, ""));
                                }
                            }
                        }
                    }
                    break;
                case DeprecationType.Constructor:
                    foreach (var dep in DeprecationList.Where(d => (d.Key.DeprecationType == DeprecationType.Constructor && d.Key.ReasonForDeprecation == reason)).ToList())
                    {
                        // Uses only the first usage outside comments, whose arguments decide which
                        // deprecated overload is described.
                        var idx = GetNextValidUsage(scriptText, dep.Key.DeprecationString, -1);
                        var listArguments = GetConstructorListArgumentsFromSearchString(scriptText,
                            dep.Key.DeprecationString, idx);
                        foreach (var t in dep.Value)
                        {
                            if (scriptText.Contains(t.Name))
                            {
                                // As in the counting pass, a null DeprecatedConstructor matches
                                // any deprecation of this type.
                                var deprecatedConstructors = t.GetConstructors().Select(constructor => new { constructor, dattr = constructor.GetCustomAttribute(typeof(DeprecatedAttribute)) as DeprecatedAttribute }).Where(a => a.dattr != null && (a.dattr.DeprecatedConstructor == null || a.dattr.DeprecatedConstructor.Equals(dep.Key.DeprecatedConstructor))).Select(a => a.constructor).ToList();
                                // A type with no deprecated constructors ends the search over this
                                // deprecation's types.
                                if (!deprecatedConstructors.HasElements())
                                    break;
                                var res = MatchScriptArgsToDeprecatedConstructor(deprecatedConstructors, listArguments);
                                if (res.success && res.ctors.Count != 0)
                                {
                                    // Describes the first matching overload as a script-style
                                    // signature. Example: DeprecationString "Foo" with parameters
                                    // (String, List<Int32>) gives "Foo(string,List[int32])". A
                                    // parameter type whose name contains "list" is written as
                                    // List[...] using its first generic argument.
                                    var targetc = res.ctors[0];
                                    var pInfo = targetc.GetParameters();
                                    var newConstructor = dep.Key.DeprecationString + "(";
                                    for (int i = 0; i < pInfo.Length; i++)
                                    {
                                        var p = pInfo[i];
                                        var paramType = string.Empty;
                                        if (p.ParameterType.Name.ToLower().Contains("list"))
                                        {
                                            paramType = "List[";
                                            paramType += p.ParameterType.GetGenericArguments()[0].Name.ToLower();
                                            paramType += "]";
                                        }
                                        else
                                        {
                                            paramType = p.ParameterType.Name.ToLower();
                                        }
                                        newConstructor += paramType + (i != pInfo.Length - 1 ? "," : string.Empty);
                                    }
                                    newConstructor += ")";
                                    details.Add(new DeprecationDetails(newConstructor, "Constructor",
                                    dep.Key.SuggestedTarget, false, ""));
                                    // At most one constructor row per deprecation entry.
                                    break;
                                }

                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the comma-separated argument texts of the call at pos, or an empty list when the
        /// next non-whitespace character after the name is not '('. The argument text runs to the
        /// first ".Run()" after the '(', or to the end of the trimmed script. The one character
        /// just before that point is dropped as the closing parenthesis. Example: "Foo(1,
        /// \"a\").Run()" at pos 0 gives "1" and " \"a\"".
        /// </summary>
        private List<string> GetConstructorListArgumentsFromSearchString(string scriptText, string searchString, int pos)
        {
            var startArgIndex = -1;
            var retVal = new List<string>();
            for (var iPos = pos + searchString.Length; iPos < scriptText.Length; iPos++)
            {
                var ch = scriptText[iPos];
                if (!Char.IsWhiteSpace(ch))
                {
                    if (ch != '(')
                        break;
                    startArgIndex = iPos + 1;
                    // The first ".Run()" anywhere after the '(' bounds the arguments, even if it
                    // is on a later line.
                    var posEndRun = scriptText.IndexOf(".Run()", startArgIndex, StringComparison.Ordinal);
                    if (posEndRun == -1)
                    {
                        posEndRun = scriptText.TrimEnd().Length;
                    }
                    var substr = scriptText.Substring(startArgIndex, posEndRun - startArgIndex - 1);

                    // String.Split always yields at least one element, so "Foo().Run()" gives a
                    // single empty argument.
                    return substr.Split(',').ToList();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Keeps the constructors whose parameter count equals the argument count and whose every
        /// parameter accepts the script text in its position. The success flag is always true, so
        /// callers depend on the list. A parameterless constructor is never kept, because isConst
        /// starts false and its parameter loop never runs.
        /// </summary>
        private (bool success, List<ConstructorInfo> ctors) MatchScriptArgsToDeprecatedConstructor(List<ConstructorInfo> ctors, List<string> scCtor)
        {
            var validtors = new List<ConstructorInfo>();
            foreach (var c in ctors)
            {
                // Parameter i is compared with argument i; FindIndex below recovers p's position
                // in the parameter array.
                if (c.GetParameters().Length == scCtor.Count)
                {
                    bool isConst = false;
                    foreach (var p in c.GetParameters())
                    {
                        isConst = false;
                        // A list parameter needs script text containing "list[" and a matching
                        // element name in the brackets: String needs str, Int32 int, Double float
                        // and Object object. Example: "List[int]" against List<Int32> gives genArg
                        // "int", which matches.
                        if (p.ParameterType.Name.ToLower().Contains("list"))
                        {
                            if (!scCtor[c.GetParameters().ToList().FindIndex(a => a == p)].ToLower().Contains("list["))
                            {
                                break;
                            }
                            var genArg = scCtor[c.GetParameters().ToList().FindIndex(a => a == p)].ToLower().Substring(scCtor[c.GetParameters().ToList().FindIndex(a => a == p)].IndexOf('[') + 1, scCtor[c.GetParameters().ToList().FindIndex(a => a == p)].IndexOf(']') - scCtor[c.GetParameters().ToList().FindIndex(a => a == p)].IndexOf('[') - 1);
                            switch (p.ParameterType.GetGenericArguments()[0].Name.ToLower())
                            {
                                case "string":
                                    if (!genArg.Equals("str"))
                                        break;
                                    isConst = true;
                                    break;
                                case "int32":
                                    if (!genArg.Equals("int"))
                                        break;
                                    isConst = true;
                                    break;
                                case "double":
                                    if (!genArg.Equals("float"))
                                        break;
                                    isConst = true;
                                    break;
                                case "object":
                                    if (genArg.Equals("object"))
                                        isConst = true;
                                    break;
                            }
                        }

                        // These checks test the type name by substring. Any type whose lower-case
                        // name contains "int" accepts text that int.TryParse parses, and names
                        // containing "double" accept what double.TryParse accepts.
                        if (p.ParameterType.Name.ToLower().Contains("int"))
                        {
                            if (int.TryParse(scCtor[c.GetParameters().ToList().FindIndex(a => a == p)].Trim(), out int x))
                                isConst = true;
                        }
                        if (p.ParameterType.Name.ToLower().Contains("double"))
                        {
                            if (double.TryParse(scCtor[c.GetParameters().ToList().FindIndex(a => a == p)].Trim(), out double x))
                                isConst = true;
                        }
                        // Booleans must be written exactly True or False, as in Python.
                        if (p.ParameterType.Name.ToLower().Contains("boolean"))
                        {
                            if (scCtor[c.GetParameters().ToList().FindIndex(a => a == p)].Trim() == "False" ||
                                scCtor[c.GetParameters().ToList().FindIndex(a => a == p)].Trim() == "True")
                                isConst = true;
                        }

                        // String parameters accept text that starts with a double quote, or None;
                        // single-quoted text does not match.
                        if (p.ParameterType.Name.ToLower() == "string")
                        {
                            if (scCtor[c.GetParameters().ToList().FindIndex(a => a == p)].Trim().StartsWith("\"") ||
                                scCtor[c.GetParameters().ToList().FindIndex(a => a == p)].Trim() == "None")
                                isConst = true;
                        }
                        // The first parameter that fails ends the check, and that constructor is
                        // dropped.
                        if (!isConst) break;
                    }
                    if (isConst)
                        validtors.Add(c);
                }
            }
            return (true, validtors);
        }

        /// <summary>
        /// Resets the counters, the text and the cancel flag between runs; DeprecationList from
        /// Setup is kept.
        /// </summary>
        public void ClearDeprecations()
        {
            ScriptText = null;
            RemovedCount = 0;
            ReplacedCount = 0;
            RenamedCount = 0;
            CancelledOperation = false;
        }

        /// <summary>
        /// Called for traceback frames during execution. It scans a module only for module-level
        /// frames of a file outside the application's lib folder, and only the first time that file
        /// is seen in this run. It returns the scan's result in that case and false otherwise.
        /// File.GetAttributes throws if co_filename does not exist.
        /// </summary>
        public async Task<bool> OnTraceback(TraceBackFrame frame, string result, object payload, IExecutionService pythonEngineService)
        {
            var success = false;
            // "<module>" frames run a module body; the filename "<string>" is excluded because it
            // names no file.
            if (frame.f_code != null && frame.f_code.co_name == "<module>" && frame.f_code.co_filename != "<string>")
            {
                var fileAttributes = File.GetAttributes(frame.f_code.co_filename);
                // Files under the application's lib folder are skipped, so modules shipped with
                // the application are not scanned.
                if (!fileAttributes.HasFlag(FileAttributes.Directory)
                    && Directory.Exists(Path.GetDirectoryName(frame.f_code.co_filename))
                    && !Path.GetDirectoryName(frame.f_code.co_filename).StartsWith(
                        Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lib")))
                {
                    if (!importedLibFiles.Contains(frame.f_code.co_filename))
                    {
                        // Recorded before the scan, so later frames from the same file are not
                        // scanned again even when this scan finds nothing.
                        importedLibFiles.Add(frame.f_code.co_filename);
                        var text = pythonEngineService.GetTextFromFile(frame.f_code.co_filename);
                        // Passing true and the path lets the summary dialog show the hits as
                        // belonging to this imported module.
                        success = await HasDeprecatedText(pythonEngineService.Facade, text, true, frame.f_code.co_filename);
                    }
                    return success;
                }
            }
            return false;
        }

        /// <summary>
        /// Lets the next run scan the same imported modules again.
        /// </summary>
        public void OnExecutionFinished()
        {
            importedLibFiles.Clear();
        }

        /// <summary>
        /// Returns the first key whose non-blank DeprecationString equals the target's, using a
        /// linear search over DeprecationList. Only the name is compared, so same-named methods or
        /// properties on different types share one key, along with that key's reason and
        /// suggestion.
        /// </summary>
        private bool AttributeAlreadyRegistered(DeprecatedAttribute targetAttr, out DeprecatedAttribute dAttr)
        {
            dAttr = null;
            foreach (var deprecation in DeprecationList)
            {
                if (!String.IsNullOrWhiteSpace(deprecation.Key.DeprecationString) && deprecation.Key.DeprecationString == targetAttr.DeprecationString)
                {
                    dAttr = deprecation.Key;
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
    #endregion
}
