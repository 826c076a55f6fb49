using System.Diagnostics;
using System.Reflection;

namespace UI.BusinessLogic.ModelObjects
{
    /// <summary>
    /// An unhandled exception reduced to its type, the application method it passed through last and
    /// whose code it came from, for the log and the analytics.
    /// </summary>
    public class ParsedException
    {
        private string _details;

        public string TypeName { get; private set; }
        public string Message { get; private set; }
        public string ThrowSite { get; private set; }
        public FaultOrigin Origin { get; private set; }

        /// <summary>
        /// Parses any exception object; null or a non-exception object gives an unknown origin.
        /// </summary>
        public static ParsedException Parse(object exceptionObject)
        {
            var parsed = new ParsedException
            {
                TypeName = exceptionObject?.GetType().FullName ?? "null",
                ThrowSite = string.Empty,
                Origin = FaultOrigin.Unknown,
                _details = exceptionObject?.ToString() ?? string.Empty
            };
            if (exceptionObject is not Exception exc)
                return parsed;

            parsed.Message = exc.Message;
            var methods = (new StackTrace(exc, false).GetFrames() ?? [])
                .Select(f => f.GetMethod()).Where(m => m?.DeclaringType != null).ToList();
            if (methods.Count == 0)
                return parsed;
            // The innermost frame of the application's own code names the site; none means third-party code.
            var own = methods.FirstOrDefault(m => IsOwnAssembly(m.DeclaringType.Assembly));
            parsed.Origin = own != null ? FaultOrigin.Application : FaultOrigin.Third_Party;
            var site = own ?? methods[0];
            parsed.ThrowSite = site.DeclaringType.FullName + "." + site.Name;
            return parsed;
        }

        private static bool IsOwnAssembly(Assembly assembly)
        {
            var name = assembly.GetName().Name ?? string.Empty;
            return name.StartsWith("GARSALIA") || name.StartsWith("UI.") || assembly == Assembly.GetEntryAssembly();
        }

        public string ToLogText() => $"{TypeName} at {ThrowSite} ({Origin}): {Message}{Environment.NewLine}{_details}";
    }
}
