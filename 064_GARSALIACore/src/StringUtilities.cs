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
    }
}
