using System.Reflection;
using System.Runtime.CompilerServices;

namespace GARSALIA.Core
{
    /// <summary>
    /// Looks up localized strings by key.
    /// </summary>
    public interface ITranslate
    {
        /// <summary>The text for the key in the current culture.</summary>
        string GetString([CallerMemberName] string key = null);

        /// <summary>The key when the current culture has text for it, otherwise a default text.</summary>
        string GetKey([CallerMemberName] string key = null);

        /// <summary>
        /// Translates an entry of a translation table: the value of the table's static string property
        /// named <paramref name="key"/>, or <see cref="GetString"/> of the key when there is none.
        /// </summary>
        string Translate(Type table, string key)
        {
            var property = table?.GetProperty(key ?? string.Empty, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            return property?.PropertyType == typeof(string) ? (string)property.GetValue(null) : GetString(key);
        }
    }
}
