/*
 * Builds, once in its static constructor, a registry of plugin descriptors keyed by plugin id. It
 * does this by loading every file matching *plugin.dll under a Plugins folder beside the executing
 * assembly. Each file contributes at most one PluginInfo, created through its parameterless
 * constructor. The query methods search that registry by manufacturer, instrument name, model id
 * or plugin id, and delegate connection parameters and plugin creation to the matching PluginInfo.
 * Indexer lookups by plugin id throw for unknown ids, while the name searches return
 * PluginAndInst.Undefined.
 */
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;

namespace GARSALIA.Instruments.PluginSupport
{
    /// <summary>
    /// Handles discovery of instrument plugins resident within a given directory, and manages them.
    /// </summary>
    public static class InstrumentPluginManager
    {
        /// <summary>
        /// Filled only during static construction and read afterwards without locking.
        /// </summary>
        private static readonly Dictionary<Guid, PluginInfo> _pluginLookup;

        static InstrumentPluginManager()
        {
            _pluginLookup = new Dictionary<Guid, PluginInfo>();
            // logger must be assigned before DiscoverPlugins runs, because load failures are
            // logged through it.
            logger = LogItFactory.Instance.GetLogger(nameof(InstrumentPluginManager));
            DiscoverPlugins();
        }

        private static string GetPluginPath()
        {
            var executingAssembly = Assembly.GetExecutingAssembly();
            var uriBuilder = new UriBuilder(executingAssembly.Location);
            // The location goes through UriBuilder and UnescapeDataString before its directory is
            // taken, and Plugins is appended with a backslash.
            var executionDirectory = Path.GetDirectoryName(Uri.UnescapeDataString(uriBuilder.Path));
            return $"{executionDirectory}\\Plugins";
        }

        public static List<string> GetAllPluginManufacturers()
        {
            // Distinct collapses plugins that share a manufacturer, so each name appears once.
            return _pluginLookup.Values
                .Select(info => info.OemName)
                .Distinct()
                .ToList();
        }

        // Returns true if the plugin exists and it contains an instrument of the specified type
        public static bool IsAvailable(PluginAndInst pAndI)
        {
            // Returns false for an invalid pair, an unknown plugin id, or an instrument id the
            // plugin does not hold as a key.
            if (!pAndI.IsValid)
            {
                return false;
            }
            if (!_pluginLookup.TryGetValue(pAndI.PluginId, out PluginInfo? value))
            {
                return false;
            }
            if (!value.GetInstrumentInformation().ContainsKey(pAndI.InstId))
            {
                return false;
            }
            return true;
        }

        public static List<InstInfo> GetInstInfosForManufacturer(string oemName)
        {
            return _pluginLookup.Values
                .Where(piInfo => piInfo.OemName == oemName)
                .SelectMany(plugin => plugin.GetInstrumentInformation().Values)
                .ToList();
        }

        public static string GetManufacturerKeyForPluginId(Guid pluginId)
        {
            // Throws for an unknown plugin id, unlike GetLogoKeyForPluginId, which returns an
            // empty string.
            return _pluginLookup[pluginId].OemName;
        }
        public static string GetLogoKeyForPluginId(Guid pluginId)
        {
            return _pluginLookup.TryGetValue(pluginId, out PluginInfo? info)
                ? info.LogoKey
                : string.Empty;
        }
        public static string GetLstFilename(Guid pluginId)
        {
            return _pluginLookup[pluginId].LstFilename;
        }
        public static List<ConnectionAttributes> GetDiscoverableConnectionParameters(PluginAndInst pluginAndInst)
        {
            return _pluginLookup[pluginAndInst.PluginId]
                .GetDiscoverableConnectionParameters(pluginAndInst.InstId);
        }
        public static ConnectionAttributes GetConnectionParameters(PluginAndInst pluginAndInst)
        {
            return _pluginLookup[pluginAndInst.PluginId]
                .GetConnectionParameters(pluginAndInst.InstId);
        }
        public static List<string> GetAllInstrumentNames()
        {
            return _pluginLookup.Values
                .SelectMany(pluginInfo => pluginInfo.GetInstrumentInformation().Values.Select(info => info.Name))
                .ToList();
        }

        /// <summary>
        /// If several plugins list the same name, the first one met in dictionary enumeration order
        /// wins.
        /// </summary>
        public static PluginAndInst GetPluginAndInstForInstrumentName(string instName)
        {
            foreach (PluginInfo pluginInfo in _pluginLookup.Values)
            {
                foreach (var instInfoPair in pluginInfo.GetInstrumentInformation())
                {
                    if (instInfoPair.Value.Name == instName)
                    {
                        return new PluginAndInst(pluginInfo.PluginId, instInfoPair.Key);
                    }
                }
            }
            return PluginAndInst.Undefined;
        }
        /// <summary>
        /// Plugins are filtered by exact manufacturer name before model ids are compared.
        /// </summary>
        public static PluginAndInst GetPluginAndInst(string manufacturer, string modelId)
        {
            foreach (PluginInfo pluginInfo in _pluginLookup.Values)
            {
                if (pluginInfo.OemName != manufacturer)
                    continue;
                foreach (var instInfoPair in pluginInfo.GetInstrumentInformation())
                {
                    if (instInfoPair.Value.ModelId == modelId)
                    {
                        return new PluginAndInst(pluginInfo.PluginId, instInfoPair.Key);
                    }
                }
            }
            return PluginAndInst.Undefined;
        }

        public static List<InstInfo> GetAllInstInfos()
        {
            return _pluginLookup.Values
                .SelectMany(info => info.GetInstrumentInformation().Values)
                .ToList();
        }
        public static InstrumentPluginBase CreatePlugin(PluginAndInst pluginAndInst)
        {
            return _pluginLookup[pluginAndInst.PluginId].CreatePlugin();
        }
        public static InstInfo GetInstInfo(PluginAndInst pluginAndInst)
        {
            // Compares InstId with each InstInfo's ModelId and yields null when none matches.
            return _pluginLookup[pluginAndInst.PluginId].GetInstrumentInformation().Values
                .FirstOrDefault(candidate => candidate.ModelId == pluginAndInst.InstId);
        }

        private static void DiscoverPlugins()
        {
            var pluginPath = GetPluginPath();
            // AllDirectories includes subfolders. GetFiles throws if the folder does not exist,
            // which fails the static constructor.
            var pluginBinaryPaths = Directory.GetFiles(pluginPath, "*plugin.dll", SearchOption.AllDirectories);

            foreach (var pluginPathName in pluginBinaryPaths)
            {
                var pluginType = TryFindPluginTypeFromPath(pluginPathName);
                if (pluginType is not null)
                {
                    PluginInfo? pluginInfo = (PluginInfo?)Activator.CreateInstance(pluginType);
                    // Add throws on a duplicate plugin id, so two files exporting the same id end
                    // discovery at that point.
                    _pluginLookup.Add(pluginInfo!.PluginId, pluginInfo);
                }
            }
        }
        /// <summary>
        /// Load or type-enumeration errors are logged with the file path and return null, so that
        /// file is skipped.
        /// </summary>
        private static Type TryFindPluginTypeFromPath(string pluginPath)
        {
            try
            {
                var pluginAssembly = Assembly.LoadFrom(pluginPath);
                var exportedTypes = pluginAssembly.GetExportedTypes();
                foreach (var type in exportedTypes)
                {
                    // Only the first qualifying type in export order is used; others in the same
                    // assembly are ignored.
                    if (type.IsClass && !type.IsAbstract && typeof(PluginInfo).IsAssignableFrom(type))
                    {
                        return type!;
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Exception caught attempting to load plugin " + pluginPath + ": " + ex.Message);
            }
            return null;

        }
        private static readonly ILogIt logger;

    }
}
