/*
 * Exposes translated message texts as static properties. Each getter passes its own property name
 * to the shared translator as the lookup key, so a property name must match a key in the
 * translation table exactly. PrizMetrik error numbers take a separate path, through keys built
 * from the number. Nothing is cached, so every read goes back to the translator.
 */
namespace GARSALIA.GDT.PrizMetrik;

using System.Runtime.CompilerServices;

#pragma warning disable CA1861 // Avoid constant arrays as arguments

class Strings : GARSALIA.Core.ITranslationTable
{
    /// <summary>
    /// Renaming any of these properties changes the key it looks up, even though the code still
    /// compiles, so the translation entry must be renamed with it.
    /// </summary>
    public static string no_measurements => GetString();
    public static string no_features => GetString();
    public static string UNNAMED_CHECK => GetString();
    public static string datums_specified_but_not_supported_for_check_type => GetString();
    public static string unexpected_simple_form_check_type => GetString();
    public static string Simple_Form_Check => GetString();
    public static string nominal_geom_needed_for_straightness_check => GetString();
    public static string mixed_measurement_offsets_not_supported_for_simple_form_checks => GetString();
    public static string simple_form_checks_disabled => GetString();
    public static string unable_to_create_annotation_object_due_to_unsupported_check_type => GetString();
    public static string Feature => GetString();
    public static string unsupported_feature_type => GetString();
    public static string unable_to_set_measurements_on_feature => GetString();
    public static string unable_to_create_dummy_nominal_feature_due_to_unexpected_check_type => GetString();

    /// <summary>
    /// The key keeps the capital U exactly as written, because the lookup key is the property name
    /// and its case is not changed.
    /// </summary>
    public static string Unable_to_setup_feature_for_datum => GetString();

    public static string Unknown_evaluation_error => GetString();
    public static string Check_evaluated_with_warnings => GetString();
    public static string no_nominal_geometry_for_feature => GetString();
    public static string check_has_no_features => GetString();
    public static string datum_use_in_check_without_any_datum => GetString();
    public static string datum_has_no_features => GetString();
    public static string datum_missing_nominal_geometry => GetString();
    public static string check_missing_nominal_geometry => GetString();
    public static string datum_missing_nominal_geometry_should_use_template => GetString();
    public static string datum_missing_nominal_geometry_with_invalid_template => GetString();
    public static string check_missing_nominal_geometry_should_use_template => GetString();
    public static string check_missing_nominal_geometry_with_invalid_template => GetString();
    public static string check_has_no_nominal_and_there_are_multiple_datum_nominals => GetString();
    public static string check_nominal_is_of_unexpected_type => GetString();
    public static string datum_nominal_is_of_unexpected_type => GetString();
    public static string no_primary_datum_in_datum_set_for_check => GetString();
    public static string check_has_nominal_but_datum_does_not => GetString();
    public static string failed_to_automatically_create_nominal_geom_manual_addition_of_nominal_geom_is_necessary => GetString();
    public static string prizmetrik_error_severity_no_error => GetString();
    public static string prizmetrik_error_severity_info => GetString();
    public static string prizmetrik_error_severity_warning => GetString();
    public static string prizmetrik_error_severity_severe => GetString();
    public static string prizmetrik_error_severity_fatal => GetString();
    /// <summary>
    /// The trailing underscore is part of the key, because the key is the property name as written.
    /// </summary>
    public static string Datums_do_not_fit_correctly_ => GetString();

    /// <summary>
    /// The key is the number appended to a fixed prefix, so errorNumber 12 looks up
    /// "PrizMetrikError_12"; each error number therefore needs its own entry.
    /// </summary>
    public static string GetPrizMetrikErrorString(int errorNumber) => TranslationInstanceHolder.Translator.GetString($"PrizMetrikError_{errorNumber}");

    /// <summary>
    /// CallerMemberName fills key with the calling property's name, so reading no_features looks up
    /// "no_features". Passing an explicit argument replaces that name.
    /// </summary>
    private static string GetString([CallerMemberName] string key = null) => TranslationInstanceHolder.Translator.GetString(key);
}
