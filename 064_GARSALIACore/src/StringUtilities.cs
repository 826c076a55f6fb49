using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace GARSALIA.Core
{
    /// <summary>
    /// Text formatting helpers.
    /// </summary>
    public static class StringUtilities
    {
        private static readonly Regex _wordStart = new Regex(@"(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", RegexOptions.Compiled);

        /// <summary>Splits a TitleCase identifier into words: "PaneType" -> "Pane Type", "CADModel" -> "CAD Model".</summary>
        public static string SplitTitleCase(this string text) => text == null ? null : _wordStart.Replace(text, " ");

        /// <summary>The text with only the first occurrence of <paramref name="oldValue"/> replaced.</summary>
        public static string ReplaceFirst(this string text, string oldValue, string newValue)
        {
            int i = text.IndexOf(oldValue, System.StringComparison.Ordinal);
            return i < 0 ? text : text.Substring(0, i) + newValue + text.Substring(i + oldValue.Length);
        }

        /// <summary>A Guid derived from the text (its MD5 hash): the same text always gives the same Guid.</summary>
        public static Guid GenerateUniqueGuidFromString(this string text) =>
            new Guid(MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }
}
