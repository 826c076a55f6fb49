/*
 * Translates resource keys, or text that is already translated, into a requested culture, drawing
 * on nine resource-backed string classes, and adds two small string helpers. The static
 * constructor builds two maps. The first links each resource key to the manager that owns it, read
 * from the invariant resources. The second links displayed text back to its key for the current
 * culture. Translate tries the key map first, then maps the text back to a key and translates that
 * key, and otherwise logs a warning and returns a default string. When the language changes,
 * callers rebuild the maps through UpdateResourceKeysForCulture and UpdateReverseLookup, which
 * share the static culture field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Resources;

using GARSALIA.Core;
using GARSALIA.Logging;

namespace UI.Localization;


public static class StringsExtensions
{
  /// <summary>
  /// The culture the reverse map is built for. It starts invariant and is set by both update
  /// methods, which store "en" as the invariant culture.
  /// </summary>
  private static System.Globalization.CultureInfo _currentCulture = System.Globalization.CultureInfo.InvariantCulture;
  /// <summary>
  /// Maps each resource key to the manager that owns it. While this map is empty, GetResourceKeys
  /// treats it as not yet built.
  /// </summary>
  private static readonly Dictionary<string, ResourceManager> _resourceKeys = new();
  /// <summary>
  /// Maps each displayed text back to the first key found with that text.
  /// </summary>
  private static readonly Dictionary<string, string> _reverseLookup = [];
  private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("Strings.Extensions");

  /// <summary>
  /// The key map is filled before the reverse map so that Translate can resolve keys found through
  /// reverse lookup. An exception thrown here surfaces as a type initialization failure on first
  /// use of the class.
  /// </summary>
  static StringsExtensions()
  {
    _ = GetResourceKeys(_currentCulture);
    UpdateReverseLookup(_currentCulture);
  }

  public static Dictionary<string, ResourceManager> GetResourceKeys(CultureInfo currentCulture)
  {
    // The map is built only while it is empty, and every call returns the same instance. Keys are
    // always read from the invariant resource sets, so the result does not depend on the culture
    // passed in.
    if (!_resourceKeys.Any())
    {

      HashSet<string> managers = ["Strings", "BuildingStrings", "PrizMetrikStrings", "GarrolorGDTStrings", "PromptingStrings", "TooltipStrings", "XamlStrings", "CommandStrings", "PropertyStrings"];
      foreach (string res in managers)
      {
        ResourceManager manager = null;
        switch (res)
        {
          case "Strings": manager = Strings.ResourceManager; break;
          case "BuildingStrings": manager = BuildingStrings.ResourceManager; break;
          case "PrizMetrikStrings": manager = PrizMetrikStrings.ResourceManager; break;
          case "GarrolorGDTStrings": manager = GarrolorGDTStrings.ResourceManager; break;
          case "PromptingStrings": manager = PromptingStrings.ResourceManager; break;
          case "TooltipStrings": manager = TooltipStrings.ResourceManager; break;
          case "XamlStrings": manager = XamlStrings.ResourceManager; break;
          case "CommandStrings": manager = CommandStrings.ResourceManager; break;
          case "PropertyStrings": manager = PropertyStrings.ResourceManager; break;
        }

        ResourceSet resourceSet;
        if (res == "Strings")
        {
          resourceSet = manager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
        }
        else
        {
          resourceSet = manager.GetResourceSet(CultureInfo.InvariantCulture, true, true);
        }

        Dictionary<string, string> keys = resourceSet.Cast<DictionaryEntry>().ToDictionary(r => r.Key.ToString(), r => r.Value.ToString());
        foreach (string key in keys.Keys)
        {
          // Dictionary.Add throws ArgumentException if two classes define the same key, so keys
          // must be unique across all nine classes.
          _resourceKeys.Add(key, manager);
        }
      }
    }

    return _resourceKeys;
  }

  public static void UpdateResourceKeysForCulture(CultureInfo currentCulture)
  {
    // Clearing first is required, because GetResourceKeys skips the rebuild whenever the map
    // already holds entries.
    _resourceKeys.Clear();

    // Only the exact name "en" becomes invariant. For example, "en-US" is kept as given and is
    // looked up as its own culture.
    _currentCulture = currentCulture.Name.Equals("en", StringComparison.Ordinal) ? CultureInfo.InvariantCulture : currentCulture;

    GetResourceKeys(currentCulture);

  }

  public static void UpdateReverseLookup(CultureInfo currentCulture)
  {
    _reverseLookup.Clear();

    _currentCulture = currentCulture.Name.Equals("en", StringComparison.Ordinal) ? CultureInfo.InvariantCulture : currentCulture;

    string value = string.Empty;

    try
    {
      // Strings is read before the other classes, so when the same text appears elsewhere, its key
      // is the one kept.
      ResourceSet resourceSet = Strings.ResourceManager?.GetResourceSet(_currentCulture, true, true);

      if (resourceSet != null)
      {

        foreach (DictionaryEntry resource in resourceSet)
        {
          value = resource.Value.ToString();
          // The first key seen for a text wins. If "Save" is the value of key A and later of key
          // B, the map keeps "Save" → A.
          if (!_reverseLookup.ContainsKey(value))
          {
            _ = _reverseLookup.TryAdd(value, resource.Key.ToString());
          }
        }
      }

      HashSet<string> managers = ["BuildingStrings", "PrizMetrikStrings", "GarrolorGDTStrings", "PromptingStrings", "TooltipStrings", "XamlStrings", "CommandStrings", "PropertyStrings"];
      foreach (string res in managers)
      {
        ResourceSet resourceSet2 = null;
        switch (res)
        {
          case "BuildingStrings":
            // The set is created only when running in unit tests. Otherwise only sets that are
            // already loaded are returned, and a null set is skipped.
            resourceSet2 = BuildingStrings.ResourceManager?.GetResourceSet(_currentCulture, Globals.InUnitTest, true);
            break;
          case "PrizMetrikStrings":
            resourceSet2 = PrizMetrikStrings.ResourceManager?.GetResourceSet(_currentCulture, Globals.InUnitTest, true);
            break;
          case "GarrolorGDTStrings":
            resourceSet2 = GarrolorGDTStrings.ResourceManager?.GetResourceSet(_currentCulture, Globals.InUnitTest, true);
            break;
          case "PromptingStrings":
            resourceSet2 = PromptingStrings.ResourceManager?.GetResourceSet(_currentCulture, Globals.InUnitTest, true);
            break;
          case "TooltipStrings":
            resourceSet2 = TooltipStrings.ResourceManager?.GetResourceSet(_currentCulture, Globals.InUnitTest, true);
            break;
          case "XamlStrings":
            resourceSet2 = XamlStrings.ResourceManager?.GetResourceSet(_currentCulture, Globals.InUnitTest, true);
            break;
          case "CommandStrings":
            resourceSet2 = CommandStrings.ResourceManager?.GetResourceSet(_currentCulture, Globals.InUnitTest, true);
            break;
          case "PropertyStrings":
            resourceSet2 = PropertyStrings.ResourceManager?.GetResourceSet(_currentCulture, Globals.InUnitTest, true);
            break;
        }
        // Value is reset for each class, so an error message names a value from the class being
        // read.
        value = string.Empty;
        if (resourceSet2 != null)
        {
          foreach (DictionaryEntry resource in resourceSet2)
          {
            value = resource.Value.ToString();
            if (!_reverseLookup.ContainsKey(value))
            {
              _ = _reverseLookup.TryAdd(value, resource.Key.ToString());
            }
          }
        }
      }
    }
    catch (Exception ex)
    {
      // Any failure is rethrown as a plain Exception whose message ends with the last value read.
      throw new Exception(ex.Message + " for value " + value);
    }
  }

  /// <summary>
  /// Given a key returns the translated key or a default mock value for the given culture
  /// </summary>
  /// <param name="value"></param>
  /// <param name="info">the culture to translate the string to ej es-MX de-DE en-US...</param>
  /// <returns></returns>
  public static string Translate([SuppressMessage("Globalization", "CA1304:Specify CultureInfo", Justification = "<Pending>"), SuppressMessage("Design", "CC0021:Use nameof", Justification = "We already have a name in the parameter", MessageId = "value")][System.Diagnostics.CodeAnalysis.NotNullIfNotNull(nameof(value))] this string value, CultureInfo info = null)
  {
    // Null, empty or whitespace-only input gives an empty string, never null.
    if (string.IsNullOrWhiteSpace(value)) return string.Empty;

    // This is the forward path, where the input is a key. A null info makes ResourceManager use
    // the current UI culture.
    if (_resourceKeys.TryGetValue(value, out ResourceManager? resman))
    {
      string translated = resman.GetString(value, info);
      // A key that has no translation in the requested culture gets the neutral text; only a
      // null result falls back to the default string, without logging a warning.
      return translated ?? TranslateTestDouble.GetDefaultString(value);
    }

    // The input is treated as text displayed in the current culture. For example, if the map was
    // built for de-DE and holds "Datei" → key "File", then asking for fr-FR returns the French
    // text for "File".
    if (_reverseLookup.TryGetValue(value, out string key))
    {
      // The key can be absent from the forward map if that map was cleared and not rebuilt. In
      // that case the method falls through to the warning.
      if (_resourceKeys.TryGetValue(key, out ResourceManager? resman1))
      {
        string translated = resman1.GetString(key, info);
        if (translated != null)
          return translated;
      }
    }

    logger.Warn($"Couldn't find a translated string for the provided key {value} for the language {info?.ThreeLetterISOLanguageName ?? "null CultureInfo" }, even though we checked with forward and reverse lookup!");

    // Unlike a null result on the forward path, reaching this point has already logged a warning.
    return TranslateTestDouble.GetDefaultString(value);
  }

  /// <summary>
  /// The text in parentheses, e.g. "Figure" becomes "(Figure)"; null or empty text is returned as it is.
  /// </summary>
  public static string ToInParentheses(this string value) => string.IsNullOrEmpty(value) ? value : $"({value})";

  /// <summary>
  /// Truncate the string if necessary to the desired maxLength, with a single unicode ellipsis as the suffix.
  /// </summary>
  /// <param name="maxLength">
  /// Must be at least one less than the total desired length.
  /// </param>
  /// <remarks>
  /// The truncation suffix sequence, if used, contributes one character to the maxLength.
  /// </remarks>
  public static string Truncate([SuppressMessage("Design", "CC0021:Use nameof", Justification = "We already have a name in the parameter", MessageId = "maxLength")] this string value, int maxLength, string truncationSuffix = "…")
    => value?.Length > maxLength ? value.Substring(0, maxLength) + truncationSuffix : value;

}
