using System.Diagnostics;
using System.Reflection;

namespace GARSALIA.Logging
{
    /// <summary>
    /// Helpers for developer diagnostics: readable method names, object sets, call stacks and debug output folders.
    /// </summary>
    public static class DebuggingTools
    {
        /// <summary>
        /// "Namespace.Type.Method".
        /// </summary>
        public static string FormatMethod(MethodBase method)
        {
            return method == null ? "?" : $"{method.DeclaringType?.FullName}.{method.Name}";
        }

        /// <summary>
        /// The count and each object's text, e.g. "2: [a, b]".
        /// </summary>
        public static string FormatObSet(IEnumerable<object> obs)
        {
            var list = obs.ToList();
            return $"{list.Count}: [{string.Join(", ", list)}]";
        }

        /// <summary>
        /// The caller's stack, one method per line, without framework frames.
        /// </summary>
        public static string GetCleanCallStack()
        {
            var methods = new StackTrace(1).GetFrames()
                .Select(f => f.GetMethod())
                .Where(m => m?.DeclaringType != null && !m.DeclaringType.FullName.StartsWith("System."))
                .Select(FormatMethod);
            return string.Join(Environment.NewLine, methods);
        }

        /// <summary>
        /// Creates a new folder "specificName_timestamp" under "temp/baseName" and returns its path.
        /// </summary>
        public static void CreateUniqueDebugOutputFolder(string baseName, string specificName, ref string debugFolderPath)
        {
            string name = string.Concat((specificName ?? "").Split(Path.GetInvalidFileNameChars()));
            string path = Path.Combine(Path.GetTempPath(), baseName, $"{name}_{DateTime.Now:yyyyMMdd_HHmmss_fff}");
            for (int i = 1; Directory.Exists(path); i++)
            {
                path = Path.Combine(Path.GetTempPath(), baseName, $"{name}_{DateTime.Now:yyyyMMdd_HHmmss_fff}_{i}");
            }
            debugFolderPath = Directory.CreateDirectory(path).FullName;
        }
    }
}
