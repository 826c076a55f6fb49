/*
 * Turns resource keys into text for the culture held in CultureSettings, and is exported as one
 * shared ITranslate. Both methods find the resource manager that owns the key for the current
 * culture. Any null key, unknown key or exception falls back to
 * TranslateTestDouble.GetDefaultString.
 */
using System.Composition;
using System.Runtime.CompilerServices;
using GARSALIA.Core;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic
{
    [Export(typeof(ITranslate))]
    [Shared]
    public class BuildingTranslator
    : ITranslate
    {
        /// <summary>
        /// When no argument is passed, CallerMemberName makes the calling member's name the key.
        /// </summary>
        public string GetString([CallerMemberName] string key = null)
        {
            try
            {
                if (key is null)
                {
                    return TranslateTestDouble.GetDefaultString(key);
                }

                // Every neutral key has a manager, so a key missing for the current culture falls
                // back to the neutral text.
                if (StringsExtensions.GetResourceKeys(OverwriteSettingsProfile<CultureSettings>.Instance.Current).TryGetValue(key, out var manager))
                {
                    return manager.GetString(key, OverwriteSettingsProfile<CultureSettings>.Instance.Current);
                }

                return TranslateTestDouble.GetDefaultString(key);
            }
            catch
            {
                // Any exception from the settings or the lookup is swallowed and gives the default
                // text instead.
                return TranslateTestDouble.GetDefaultString(key);
            }
        }

        public string GetKey([CallerMemberName] string key = null)
        {
            try
            {
                if (key is null)
                {
                    return TranslateTestDouble.GetDefaultString(key);
                }

                // The key itself is returned only when its text for the current culture is
                // non-blank, so an empty or whitespace entry counts as missing.
                if (StringsExtensions.GetResourceKeys(OverwriteSettingsProfile<CultureSettings>.Instance.Current).TryGetValue(key, out var manager) &&
                    !string.IsNullOrWhiteSpace(manager.GetString(key, OverwriteSettingsProfile<CultureSettings>.Instance.Current)))
                {
                    return key;
                }

                return TranslateTestDouble.GetDefaultString(key);
            }
            catch
            {
                return TranslateTestDouble.GetDefaultString(key);
            }
        }
    }
}
