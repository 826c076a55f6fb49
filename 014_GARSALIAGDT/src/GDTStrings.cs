using GARSALIA.Core;
using System.Runtime.CompilerServices;

namespace GARSALIA.GDT
{
    /// <summary>
    /// stub to generate the resource file and keys.
    /// </summary>
    public class GDTStrings : ITranslationTable
    {
        /// <summary>
        /// Global translator implementation, by default no translation is performed.
        /// </summary>
        public static ITranslate Translator { get; set; } = new TranslateTestDouble();

        /// <summary>
        /// CallerMemberName fills the key with the calling property's name, so each property below
        /// looks itself up under its own name; renaming a property changes its resource key.
        /// </summary>
        private static string GetString([CallerMemberName] string key = null!)
        {
            // Reads the static Translator on every call, so replacing it takes effect at once for
            // all properties.
            return Translator.GetString(key);
        }

        #region Methodology
        public static string Invalid => GetString();
        #endregion Methodology

        #region Datum Order
        public static string Primary => GetString();
        public static string Secondary => GetString();
        public static string Tertiary => GetString();
        #endregion Datum Order
    }

    public static class GdtTranslationHelper
    {
        // Helper method to map the Datum Order enum values to localization keys
        public static string GetLocalizationKey(this GDTDatumOrder orderType)
        {
            // Returns the translated text of the key property, not the key name itself, despite
            // the method name.
            return orderType switch
            {
                GDTDatumOrder.Invalid => GDTStrings.Invalid,
                GDTDatumOrder.Primary => GDTStrings.Primary,
                GDTDatumOrder.Secondary => GDTStrings.Secondary,
                GDTDatumOrder.Tertiary => GDTStrings.Tertiary,

                _ => string.Empty,
            };
        }

        // Extension method for localization using the translation key
        public static string TranslateGDT(this string localizationKey)
        {
            // Looks the key up by property name with the default binding flags, so only public
            // properties match and the match is case-sensitive.
            System.Reflection.PropertyInfo? propertyInfo = typeof(GDTStrings).GetProperty(localizationKey);

            // A key with no readable property is returned unchanged, so unknown keys pass through
            // as their own text.
            return (propertyInfo != null && propertyInfo.CanRead) ? propertyInfo.GetValue(null)?.ToString()! : localizationKey;
        }
    }
}
