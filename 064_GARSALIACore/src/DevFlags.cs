using System.Text;

namespace GARSALIA.Core
{
    /// <summary>
    /// Developer switches given on the command line as <c>-dev:Flag</c> or <c>-dev:Flag=value</c>
    /// (flag names are case-insensitive).
    /// </summary>
    public static class DevFlags
    {
        /// <summary>Known developer switches.</summary>
        public enum Flags
        {
            SlowInitialLoad,
            ForceSweep,
            ProbeOnly,
            AnalysisOnly,
            UseProviderSelection,
            ProviderName,
            LOG_GDT,
            DumpPrizMetrikLogging,
            PrizMetrikMathProvider_JustDoItLogACopyPasteThisNextStep2,
            ReshaperFeatureExtractionHelpers,
            ENABLE_GELSIGHT_PROBING_MEASUREMENT,
        }

        private const string Prefix = "-dev:";
        private static readonly Lazy<Dictionary<Flags, string>> _set = new(() => Parse(Environment.GetCommandLineArgs()));

        /// <summary>Parses <c>-dev:</c> arguments into flags and their optional values; unknown names are ignored.</summary>
        private static Dictionary<Flags, string> Parse(IEnumerable<string> args)
        {
            var result = new Dictionary<Flags, string>();
            foreach (var arg in args.Where(a => a != null && a.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase)))
            {
                var body = arg.Substring(Prefix.Length);
                int eq = body.IndexOf('=');
                var name = eq < 0 ? body : body.Substring(0, eq);
                if (Enum.TryParse(name.Trim(), true, out Flags flag))
                {
                    result[flag] = eq < 0 ? null : body.Substring(eq + 1).Trim('"');
                }
            }
            return result;
        }

        /// <summary>True when the flag was given on the command line.</summary>
        public static bool Check(Flags flag) => _set.Value.ContainsKey(flag);

        /// <summary>
        /// Gets the value given with <c>-dev:Flag=value</c>; returns false (value unchanged) when the
        /// flag is absent or has no value.
        /// </summary>
        public static bool GetValue(Flags flag, ref string value)
        {
            if (!_set.Value.TryGetValue(flag, out var v) || v == null)
            {
                return false;
            }
            value = v;
            return true;
        }

        /// <summary>Help text for the command-line arguments, listing every developer flag.</summary>
        public static string FlagsHelpMessage
        {
            get
            {
                var sb = new StringBuilder();
                sb.AppendLine("<file>                   open the file at start-up");
                sb.AppendLine("/startupfile=\"<file>\"    open the file at start-up");
                sb.AppendLine("/runscript=\"<file>\"      run the script at start-up");
                sb.AppendLine("/h or /?                 show this help");
                sb.AppendLine();
                sb.AppendLine("Developer flags (" + Prefix + "<flag>[=<value>]):");
                foreach (var name in Enum.GetNames(typeof(Flags)))
                {
                    sb.AppendLine("  " + Prefix + name);
                }
                return sb.ToString();
            }
        }
    }
}
