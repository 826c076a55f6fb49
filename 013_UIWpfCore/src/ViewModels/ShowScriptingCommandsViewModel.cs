/*
 * Lists command classes found in UI assemblies together with the scripting commands that produce
 * them. ShowScriptingCommands loads every DLL whose name contains "UI" under the folder of the
 * assembly that holds DeveloperEntityViewModel, and collects the concrete ICommandBase classes. It
 * then creates an instance of each registered scripting command, reads the generic argument of the
 * type that declares GetCommandFromThis, and matches that argument by name against the collected
 * classes. The results are sorted by class name and appended to ScriptCommands, each with its
 * matching script names or an empty list.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using GARSALIA.Logging;
using Prism.Commands;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Scripting.Services;
using UI.Interfaces.Commands.Base;
using UI.Settings;

namespace UI.WpfCore.ViewModels
{
    /// <summary>
    /// ViewModel for the window that lists commands with their scripting commands.
    /// </summary>
    public class ShowScriptingCommandsViewModel : ViewBoss
    {
        public SafeObservableCollection<MapScriptToCommand> ScriptCommands { get; set; } = new SafeObservableCollection<MapScriptToCommand>();
        readonly static ILogIt logger = LogItFactory.Instance.GetLogger(nameof(ShowScriptingCommandsViewModel));

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                // GetTypes throws ReflectionTypeLoadException if any type fails to load. The
                // exception's Types array holds the loaded types, with nulls for the failed ones,
                // so the nulls are filtered out.
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException typeLoadEx)
            {
                logger.Error(typeLoadEx.ToString());
                return typeLoadEx.Types.Where(t => t != null);
            }
        }

        public ShowScriptingCommandsViewModel() : base(new WindowParameters(clearErrorsActionOnClose: false, isRapidCloseWindow: true), null, true, true, true, false)
        {
            // The view model adds itself to PageViews as a page.
            PageViews.Add(this);
        }

        ObservableCollection<object> _pageViews;
        public ObservableCollection<object> PageViews
        {
            get
            {
                // Created on first access, which lets the constructor add to it directly.
                if (_pageViews == null)
                {
                    _pageViews = new ObservableCollection<object>();
                }

                return _pageViews;
            }
        }

        public ICommand ShowScriptingCommands =>
           new DelegateCommand(() =>
           {
               string pathOfCallingAssembly = Path.GetDirectoryName(Assembly.GetAssembly(typeof(DeveloperEntityViewModel)).Location);
               List<Assembly> assemblyList = new List<Assembly>();
               // AllDirectories includes subfolders. Assemblies that fail to load or are not .NET
               // images are logged and skipped, and other exceptions propagate.
               foreach (string dllFilePath in Directory.GetFiles(pathOfCallingAssembly, "*UI*.dll", SearchOption.AllDirectories))
               {
                   try
                   {
                       Assembly assembly = Assembly.LoadFrom(dllFilePath);
                       assemblyList.Add(assembly);

                   }
                   catch (FileLoadException fileLoadEx)
                   {
                       logger.Error(fileLoadEx.ToString());
                   }
                   catch (BadImageFormatException badImgEx)
                   {
                       logger.Error(badImgEx.ToString());
                   }
               }

               // Concrete classes implementing ICommandBase whose full name contains Command.
               // Types that cannot be loaded from an assembly above are logged and skipped.
               var commandList = assemblyList.SelectMany(a => GetLoadableTypes(a).Where(t => typeof(ICommandBase).IsAssignableFrom(t))).Where(a => a.FullName.Contains("Command") && a.IsClass).ToList();

               // The value of each entry is a scripting command type.
               var mapCommandToScriptCommand = ScriptingCommandRepository.AllCommands;
               Dictionary<string, List<string>> commandScriptDict = new Dictionary<string, List<string>>();
               foreach (var kvp in mapCommandToScriptCommand)
               {
                   // Open generic types cannot be created by Activator.CreateInstance, so they are
                   // skipped.
                   if (!kvp.Value.ContainsGenericParameters)
                   {
                       var type = kvp.Value;
                       var mi = ReflectionHelper.GetMethods(Activator.CreateInstance(type)).FirstOrDefault(mi => mi.Name.Equals("GetCommandFromThis"));
                       var ri = mi?.ReturnParameter;
                       var genericarg = ri?.Member?.DeclaringType?.GenericTypeArguments;
                       if (genericarg != null && genericarg.Length > 0)
                       {
                           var scriptCommandName = genericarg[0].Name;
                           if (!string.IsNullOrWhiteSpace(scriptCommandName))
                           {
                               // Matching uses a substring of the full name and takes the first
                               // hit in load order, because the list is not sorted yet. For
                               // example, an argument named EditCommand would also match
                               // BatchEditCommand.
                               var actualCommand = commandList.FirstOrDefault(c => c.FullName.Contains(scriptCommandName));
                               if (actualCommand != null)
                               {
                                   var commandName = actualCommand.Name;

                                   // Keyed by the short class name, so several scripting commands
                                   // that map to the same class collect in one list.
                                   if (commandScriptDict.TryGetValue(commandName, out List<string> list))
                                   {
                                       list.Add(kvp.Value.Name);
                                   }
                                   else
                                   {
                                       commandScriptDict[commandName] = new List<string>
                                       {
                                           kvp.Value.Name
                                       };
                                   }
                               }
                           }
                       }
                   }
               }
               commandList.Sort((c1, c2) => c1.Name.CompareTo(c2.Name));
               foreach (var command in commandList)
               {
                   // DummyCommand is left out of the listing.
                   if (command.Name.Equals("DummyCommand"))
                   {
                       continue;
                   }
                   if (commandScriptDict.TryGetValue(command.Name, out List<string> list))
                   {
                       ScriptCommands.Add(new MapScriptToCommand
                       {
                           CommandName = command.Name,
                           AssociatedScripts = new ObservableCollection<string>(list)
                       });
                   }
                   else
                   {
                       ScriptCommands.Add(new MapScriptToCommand
                       {
                           CommandName = command.Name,
                           AssociatedScripts = new ObservableCollection<string>()
                       });
                   }
               }
               RaisePropertyChanged(nameof(ScriptCommands));
           });
    }

    /// <summary>
    /// One row of the listing: a command class name and the names of its scripting commands.
    /// </summary>
    public class MapScriptToCommand
    {
        private string _selectedScript;

        public string CommandName { get; set; }
        public string SelectedScript {
            get
            {
                // When no selection is set, the first script is stored and returned, or an empty
                // string when the row has none. Setting a blank value makes the next read fall
                // back to the first script again.
                if (string.IsNullOrWhiteSpace(_selectedScript))
                {
                    return _selectedScript = AssociatedScripts?.FirstOrDefault() ?? string.Empty;
                }
                else
                {
                    return _selectedScript;
                }
            } 
            set { _selectedScript = value; }
        }
        public ObservableCollection<string> AssociatedScripts { get; set; } = new ObservableCollection<string>();
    }
}
