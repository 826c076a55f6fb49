using System.Reflection;

namespace GARSALIA.Tests.Instruments
{
    /// <summary>
    /// The tracker simulator plug-in lands where 060's InstrumentPluginManager looks for plug-ins:
    /// Plugins\ beside the program, found by the file pattern "*plugin.dll". The manager itself is
    /// WPF-side (net10.0-windows), so its pattern is repeated here.
    /// </summary>
    public class PluginDiscoveryTests
    {
        private const string PluginPattern = "*plugin.dll";

        private static string RepoRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Program.sln")))
            {
                dir = dir.Parent;
            }
            Assert.NotNull(dir);
            return dir.FullName;
        }

        [Fact]
        public void PluginPatternFindsTheBuiltSimulatorInProgramPluginsFolder()
        {
            var configuration = typeof(PluginDiscoveryTests).Assembly.GetCustomAttribute<AssemblyConfigurationAttribute>()?.Configuration ?? "Debug";
            var pluginsDir = Path.Combine(RepoRoot(), "build", "SA", "bin", configuration, "net10.0-windows", "Plugins");
            Assert.True(Directory.Exists(pluginsDir), "no Plugins folder at " + pluginsDir);

            // The program runs on Windows, where the pattern matches without regard to case.
            var found = Directory.GetFiles(pluginsDir, PluginPattern,
                new EnumerationOptions { RecurseSubdirectories = true, MatchCasing = MatchCasing.CaseInsensitive });

            Assert.Contains(found, f => Path.GetFileName(f) == "GARSALIA.Instruments.TrackerSimulatorPlugin.dll");
        }
    }
}
