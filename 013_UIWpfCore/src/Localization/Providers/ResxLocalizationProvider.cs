/*
 * Looks up localized resources by key across the Strings and BuildingStrings resx files. The
 * static constructor fixes the list of offered cultures, fixes the stored culture setting if it is
 * not one of them, and builds a map from each resource key to the ResourceManager that owns it.
 * GetLocalizedObject then uses that map to ask the right manager for a key in a given culture.
 * GetResourceKeys can add more keys to the same map later, so everything depends on the static
 * constructor having run first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using GARSALIA.Core;
using GARSALIA.Logging;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using UI.WpfCore.Localization.Engine;

namespace UI.WpfCore.Localization.Providers;

/// <summary>
///     Uses ResX files for localization.
/// </summary>
public static class ResxLocalizationProvider
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ResxLocalizationProvider");

    /// <summary>
    /// Members are assigned before the try block so that they are never null, even if reading the
    /// settings or keys fails.
    /// </summary>
    static ResxLocalizationProvider()
    {
        _resourceKeys = new Dictionary<string,ResourceManager>();

        _resourceManager = Strings.ResourceManager;
        _resourceManager.IgnoreCase = true;


        // Each name here must have a matching case in the switch in GetResourceKeys, because that
        // switch is the only place a name is turned into its ResourceManager.
        _resourceDict = new HashSet<string>
        {
            "Strings", // currently suppported files
            "BuildingStrings"
        };


        LocalizeDictionary = new LocalizeDictionary();

        AvailableCultures = new GarsaliaThreadSafeList<CultureInfo>();

        
        try
        {
            // These cultures are fixed, so CanChooseLanguage is true as long as the list has more
            // than one entry.
            var languages = new List<string>
            {
                "en",
                "zh-Hans",
                "fr",
                "de",
                "it",
                "ja",
                "ko",
                "pt",
                "es",
                "nl",
                "ru",
                "cs",
                "pl",
                "tr",
                "sv"
            };
            var currentCulture = OverwriteSettingsProfile<CultureSettings>.Instance.Current;
            foreach (var language in languages)
            {
                AvailableCultures.Add(new(language));
            }

            
            // A stored culture not in the list is replaced by a listed one with the same language,
            // so "fr-CA" becomes "fr"; one with no match, such as "hu", becomes "en".
            if (!AvailableCultures.Contains(currentCulture))
            {
                var cultureToReplace = AvailableCultures.FirstOrDefault(c => c.TwoLetterISOLanguageName == currentCulture.TwoLetterISOLanguageName);
                OverwriteSettingsProfile<CultureSettings>.Instance.CurrentCulture = cultureToReplace?.Name??"en";
            }

            // currentCulture still holds the value read before any replacement above. If anything
            // in the try throws, the empty map from the start stays, and then every lookup returns
            // null.
            _resourceKeys = StringsExtensions.GetResourceKeys(currentCulture);
        }
        catch (Exception ex)
        {
            // Only the message is logged, and the exception is not rethrown, so the type still
            // finishes initializing.
            logger.Error("Exception thrown GetResourceSet\n" + ex.Message);
        }
    }

    private static ResourceManager _resourceManager { get; }
    private static HashSet<string> _resourceDict { get; }
    private static Dictionary<string, ResourceManager> _resourceKeys { get; }

    public static GarsaliaThreadSafeList<CultureInfo> AvailableCultures { get; }
    public static bool CanChooseLanguage => AvailableCultures.Count > 1;
    public static LocalizeDictionary LocalizeDictionary { get; }


    /// <summary>
    /// The map picks the owning manager, which then resolves the key for the culture; an unknown or
    /// null key throws inside the try and gives a logged warning and null.
    /// </summary>
    public static object GetLocalizedObject(string key, CultureInfo culture)
    {
        try
        {
            return _resourceKeys[key].GetObject(key, culture);
        }
        catch (Exception)
        {
            logger.Warn($"Error retrieving the resource for string key: {key}");
            return null;
        }
    }

    /// <summary>
    /// Merges the keys of every resx name in _resourceDict into the shared map, pointing each key
    /// at its file's manager.
    /// </summary>
    public static void GetResourceKeys(CultureInfo currentCulture)
    {
        ResourceSet resourceSet = null;


        foreach (var key in _resourceDict)
        {
            ResourceManager strResourceManager = null;

            switch (key)
            {
                case "Strings":
                    strResourceManager = Strings.ResourceManager;
                    break;
                case "BuildingStrings":
                    strResourceManager = BuildingStrings.ResourceManager;
                    break;
            }

            // Keys come from the invariant set for every file, so keys not yet translated into the
            // given culture are kept too.
            if (key == "Strings")
            {
                resourceSet = strResourceManager
                    .GetResourceSet(CultureInfo.InvariantCulture, true, true); //load the resourceset for that resx file
            }
            else
            {
                resourceSet =
                    strResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, true); //load the resourceset for that resx file
            }

            // Each entry of the resource set becomes a key/value string pair; only the keys are
            // used below.
            var resourceStringDictionary = resourceSet.Cast<System.Collections.DictionaryEntry>()
                .ToDictionary(r => r.Key.ToString(), r => r.Value.ToString());


            foreach (var k in resourceStringDictionary.Keys)
            {
                // A key already in the map is not overwritten, so the file that registered it
                // first keeps it.
                if (!_resourceKeys.TryGetValue(k, out _))
                {
                    _resourceKeys.Add(k, strResourceManager);
                }
            }
        }
    }
}
