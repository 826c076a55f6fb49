/*
 * Hooks the AppDomain's assembly, reflection-only assembly and type resolution events as soon as
 * it is constructed, and answers each event from a cache when it can. Each handler locks on the
 * instance and unsubscribes itself while it works, so a load it triggers does not re-enter it; it
 * resubscribes in finally. The two assembly handlers return null at once for names ending in
 * ".resources" and for names on a fixed skip list. While ExitOnError is true, which the
 * constructor sets, a failed assembly or reflection-only load is logged, shown in a
 * missing-dependency box, and ends the process with code 5.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

using GARSALIA.Core;
using GARSALIA.Logging;

using UI.BusinessLogic.Helpers;
using UI.Localization;
using UI.Settings.Base;

namespace SA {
internal class AssemblyResolver : IAssemblyResolver {
     private static readonly ILogIt               logger                 = LogItFactory.Instance.GetLogger("AssemblyResolver");
     /// <summary>
     /// Cache for OnAssemblyResolve, keyed both by the rewritten requested name and by the simple
     /// names of loaded assemblies.
     /// </summary>
     private readonly        GarsaliaThreadSafeDictionary<string, Assembly> _loadedAssemblies;
     /// <summary>
     /// Shared by OnTypeResolve, which keys it by type name, and by the reflection-only handler,
     /// which keys it by the requested assembly name.
     /// </summary>
     private readonly        GarsaliaThreadSafeDictionary<string, Assembly> _reflectionLoadedAssemblies;
     /// <summary>
     /// Compared, as an exact match, with the first comma-separated token of a requested name.
     /// </summary>
     private readonly        List<string>  invalidDllsToLoad = new List<string> {
                                                                                "System.Reactive.Debugger",
                                                                                "GARSALIA.Instruments.AddInSideAdapter",
                                                                                "PresentationUI.Aero2",
                                                                                "Snoop.XmlSerializers",
                                                                                "UI.Core",
                                                                                "UI.Data",
                                                                                "Mono.Unix"
                                                                                };
     /// <summary>
     /// Requested names whose failure has already been reported, so a repeat failure returns null
     /// quietly instead of logging and exiting again.
     /// </summary>
     private readonly List<string> _unresolvedAssemblies;

     /// <summary>
     /// Subscribing in the constructor means creating the object is enough to install it; nothing
     /// here removes the handlers for good.
     /// </summary>
     public AssemblyResolver() {
          _loadedAssemblies            = new GarsaliaThreadSafeDictionary<string, Assembly>();
          _reflectionLoadedAssemblies  = new GarsaliaThreadSafeDictionary<string, Assembly>();
          _unresolvedAssemblies        = new List<string>();
          ExitOnError                  = true;
          AppDomain.CurrentDomain.AssemblyResolve            += OnAssemblyResolve;
          AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += ReflectionOnly_OnAssemblyResolve;
          AppDomain.CurrentDomain.TypeResolve                += OnTypeResolve;
     }

     /// <summary>
     /// Finds the requested type with ReflectionHelper.FindType and returns its assembly, caching
     /// it by type name. It returns null if the type is not found or the lookup throws; both cases
     /// are logged, and a failure here never exits the process.
     /// </summary>
     private Assembly OnTypeResolve(object sender, ResolveEventArgs args) {
          lock (this) {
               // "pause" the event so we don't get reentered
               AppDomain.CurrentDomain.TypeResolve -= OnTypeResolve;
               try {
                    Assembly assembly;
                    if (_reflectionLoadedAssemblies.TryGetValue(args.Name, out assembly)) {
                         return assembly;
                    }
                    var type = ReflectionHelper.FindType(args.Name);
                    if (type == null) {
                         logger.Error($"Unable to find Type '{args.Name}' requested by '{args.RequestingAssembly?.FullName ?? "unknown"}'");
                         return null;
                    }
                    assembly = type.Assembly;
                    _reflectionLoadedAssemblies.Add(args.Name, assembly);
                    return assembly;
               }
               catch (Exception e) {
                    logger.Error($"Unable to find Type '{args.Name}' requested by '{args.RequestingAssembly?.FullName ?? "unknown"}'", e);
               }
               finally {
                    AppDomain.CurrentDomain.TypeResolve += OnTypeResolve;
               }
          }
          return null;
     }

     private Assembly ReflectionOnly_OnAssemblyResolve(object sender, ResolveEventArgs args) {
          lock (this) {
               var tokens = args.Name.Split(',');
               var asmName = tokens[0];
               if (asmName.EndsWith(".resources") || invalidDllsToLoad.Contains(asmName))
                    return null;
               AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= ReflectionOnly_OnAssemblyResolve;
               try {
                    Assembly assembly;
                    if (_reflectionLoadedAssemblies.TryGetValue(args.Name, out assembly)) {
                         return assembly;
                    }
                    // Loaded for inspection only and cached under the full requested name.
                    assembly = Assembly.ReflectionOnlyLoad(args.Name);
                    _reflectionLoadedAssemblies.Add(args.Name, assembly);
                    return assembly;
               } catch (Exception e) {
                    logger.Error($"Unable to find assembly '{args.Name}' requested by '{args.RequestingAssembly?.FullName ?? "unknown"}'",  e);
                    if (ExitOnError) {
                         logger.Error("Environment.Exit() in AssemblyResolver");
                         MessageBox.Show(string.Format(Strings.Missing_dependency__0___Please_contact_support_for_more_details__n_nInspire_will_now_shut_down_, args.Name),
                                         Strings.Missing_Dependency,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                         Environment.Exit(5);
                    }
       } finally {
                    AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += ReflectionOnly_OnAssemblyResolve;
               }
          }
          return null;
     }

     /// <summary>
     /// Rewrites the requested name and returns a cached assembly if one exists. Otherwise it looks
     /// for an already loaded assembly with a matching simple name. Failing that, it loads by the
     /// full name, then retries by simple name.
     /// </summary>
     private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) {
          lock (this) {
               var tokens = args.Name.Split(',');
               var asmName = tokens[0];
               if(asmName.EndsWith(".resources") || invalidDllsToLoad.Contains(asmName))
                    return null;
               AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
               try {
                    // Substitutes one fixed hex string for another in the requested name before
                    // any lookup; the rewritten name becomes the cache key.
                    string modifiedName = args.Name.Replace("dd90a5de20c4ec83", "3ffee93382c80c4e");
                    Assembly loadedAssembly;
                    if (_loadedAssemblies.TryGetValue(modifiedName, out loadedAssembly)) {
                         return loadedAssembly;
                    }
                    var forcedAssemblyName = new AssemblyName(modifiedName);
                    var appDomainAssemblies = AppDomain.CurrentDomain.GetAssemblies();
                    loadedAssembly = appDomainAssemblies.FirstOrDefault(a => a.GetName().Name == modifiedName);
                    if (loadedAssembly == null) {
                         try {
                              // If loading by the full name throws, it retries with the simple
                              // name alone, which drops the version and the other qualifiers; a
                              // second failure falls to the outer catch.
                              loadedAssembly = Assembly.Load(forcedAssemblyName);
                         } catch {
                              loadedAssembly = Assembly.Load(forcedAssemblyName.Name);
                         }
                         _loadedAssemblies.Add(modifiedName, loadedAssembly);
                    } else {
                         // Every loaded simple name is mapped to its own assembly.
                         foreach (var a in appDomainAssemblies) {
                              if (!_loadedAssemblies.ContainsKey(a.GetName().Name)) {
                                   _loadedAssemblies.Add(a.GetName().Name, a);
                              }
                         }
                    }
                    return loadedAssembly;
               } catch (Exception e) {
                    if (_unresolvedAssemblies.Contains(args.Name)) {
                         return null;
                    }
                    _unresolvedAssemblies.Add(args.Name);
                    logger.Error($"Unable to find assembly '{args.Name}' requested by '{args.RequestingAssembly?.FullName ?? "unknown"}'", e);

                    // The failure is also written to System.Diagnostics trace listeners.
                    System.Diagnostics.Trace.TraceError("Unable to find assembly '" + args.Name + "'", e);
                    if (ExitOnError) {
                         logger.Error("Environment.Exit() in AssemblyResolver");
                         MessageBox.Show(string.Format(Strings.Missing_dependency__0___Please_contact_support_for_more_details__n_nInspire_will_now_shut_down_, args.Name),
                                         Strings.Missing_Dependency,
                                         MessageBoxButton.OK,
                                         MessageBoxImage.Error);
                         Environment.Exit(5);
                    }
               } finally {
                    AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
               }
          }
          return null;
     }

    /// <summary>
    /// True by default. Set it to false to make a failed load only logged and answered with null.
    /// </summary>
    public bool ExitOnError {
         get;
         set;
    }
}
}
