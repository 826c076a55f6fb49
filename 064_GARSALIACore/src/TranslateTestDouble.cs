using System.Runtime.CompilerServices;

namespace GARSALIA.Core
{
    /// <summary>
    /// Translator that performs no translation: every key maps to its default (readable) text.
    /// </summary>
    public class TranslateTestDouble : ITranslate
    {
        /// <summary>The default text for a key: underscores become spaces; empty for no key.</summary>
        public static string GetDefaultString(string key) => string.IsNullOrEmpty(key) ? string.Empty : key.Replace('_', ' ');

        public string GetString([CallerMemberName] string key = null) => GetDefaultString(key);

        public string GetKey([CallerMemberName] string key = null) => GetDefaultString(key);
    }
}
