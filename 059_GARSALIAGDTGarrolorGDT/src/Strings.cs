/*
 * Exposes translated messages as static properties, each of which looks itself up in the shared
 * translator under a key equal to its own property name. It also looks up engine error codes under
 * a prefixed key. The text returned depends entirely on the ITranslate instance held by
 * TranslationInstanceHolder, which can be replaced at any time and affects all later lookups.
 */
using GARSALIA.Core;
using System.Text;

namespace GARSALIA.GDT.GarrolorGDT
{
    internal class Strings : GARSALIA.Core.ITranslationTable
    {
        /// <summary>
        /// For example, reading this property asks the translator for the key
        /// "hexgdt_unknown_evaluation_error", so renaming a property changes the key it looks up.
        /// </summary>
        public static string hexgdt_unknown_evaluation_error
        {
            get
            {
                return GetString();
            }
        }
        public static string internal_error_see_log
        {
            get
            {
                return GetString();
            }
        }
        public static string invalid_args
        {
            get
            {
                return GetString();
            }
        }
        public static string dimension_as_primary_check
        {
            get
            {
                return GetString();
            }
        }
        public static string featureless_checks
        {
            get
            {
                return GetString();
            }
        }
        public static string one_or_more_checks_missing_features
        {
            get
            {
                return GetString();
            }
        }
        public static string features_without_measurements
        {
            get
            {
                return GetString();
            }
        }
        public static string features_without_nominals
        {
            get
            {
                return GetString();
            }
        }
        public static string unexpected_feature_type
        {
            get
            {
                return GetString();
            }
        }
        public static string unexpected_eval_method
        {
            get
            {
                return GetString();
            }
        }
        public static string unsupported_check_type
        {
            get
            {
                return GetString();
            }
        }
        public static string failed_to_get_nominal_size_for_size_tolerance
        {
            get
            {
                return GetString();
            }
        }
        public static string line_feature_requires_projection_plane
        {
            get
            {
                return GetString();
            }
        }
        public static string line_feature_requires_measurements_with_probing_directions
        {
            get
            {
                return GetString();
            }
        }
        public static string material_modifiers_not_supported_for_per_unit_straightness
        {
            get
            {
                return GetString();
            }
        }

        public static string GetGarrolorGDTErrorString(string errCodeAsString)
        {
            // Engine error codes are looked up under keys of the form "GarrolorGDTError_" plus the
            // code, for example "GarrolorGDTError_42".
            return TranslationInstanceHolder.Translator.GetString("GarrolorGDTError_" + errCodeAsString);
        }

        /// <summary>
        /// When no argument is given, CallerMemberName fills key with the name of the calling
        /// property itself, not its get_ accessor name. Passing a key explicitly overrides that.
        /// </summary>
        private static string GetString([System.Runtime.CompilerServices.CallerMemberName] string key = null)
        {
            return TranslationInstanceHolder.Translator.GetString(key);
        }
    }
    internal static class TranslationInstanceHolder
    {
        /// <summary>
        /// Starts as TranslateTestDouble. Assigning another translator replaces it for every
        /// Strings lookup, including GetGarrolorGDTErrorString.
        /// </summary>
        internal static GARSALIA.Core.ITranslate Translator { get; set; } = new GARSALIA.Core.TranslateTestDouble();
    }
}
