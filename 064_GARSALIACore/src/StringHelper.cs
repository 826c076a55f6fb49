using System.Globalization;
using System.Text.RegularExpressions;

namespace GARSALIA.Core
{
    /// <summary>
    /// Name and CSV text helpers.
    /// </summary>
    public static class StringHelper
    {
        private static readonly Regex _trailingNumber = new Regex(@"^(.*?)(\d+)$", RegexOptions.Compiled);
        private static readonly Regex _chunks = new Regex(@"\d+|\D+", RegexOptions.Compiled);

        /// <summary>
        /// Increments the number at the end of the name by <paramref name="step"/>, keeping its zero
        /// padding ("P09" -> "P10"); a name without one gets the step appended ("Plane" -> "Plane1").
        /// Returns false (name unchanged) only for an empty name.
        /// </summary>
        public static bool IncrementName(ref string name, int step)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            var match = _trailingNumber.Match(name);
            if (!match.Success)
            {
                name += step.ToString(CultureInfo.InvariantCulture);
                return true;
            }
            var digits = match.Groups[2].Value;
            var next = decimal.Parse(digits, CultureInfo.InvariantCulture) + step;
            name = match.Groups[1].Value + next.ToString(new string('0', digits.Length), CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>Returns the name incremented as by <see cref="IncrementName(ref string, int)"/>.</summary>
        public static string IncrementName(this string name, int step = 1)
        {
            IncrementName(ref name, step);
            return name;
        }

        /// <summary>Turns a CSV field into its text: trims it, removes enclosing quotes and undoubles inner quotes.</summary>
        public static void GetFromCSV(ref string value)
        {
            if (value == null)
            {
                return;
            }
            value = value.Trim();
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
            {
                value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
            }
        }

        /// <summary>
        /// Compares names so that embedded numbers sort by value ("Point2" before "Point10");
        /// text parts compare case-insensitively.
        /// </summary>
        public static int NumberedNameCompare(string left, string right)
        {
            if (ReferenceEquals(left, right))
            {
                return 0;
            }
            if (left == null || right == null)
            {
                return left == null ? -1 : 1;
            }
            var a = _chunks.Matches(left);
            var b = _chunks.Matches(right);
            for (int i = 0; i < Math.Min(a.Count, b.Count); i++)
            {
                string x = a[i].Value, y = b[i].Value;
                int result = char.IsDigit(x[0]) && char.IsDigit(y[0])
                    ? decimal.Parse(x, CultureInfo.InvariantCulture).CompareTo(decimal.Parse(y, CultureInfo.InvariantCulture))
                    : string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
                if (result != 0)
                {
                    return result;
                }
            }
            return a.Count.CompareTo(b.Count);
        }
    }
}
