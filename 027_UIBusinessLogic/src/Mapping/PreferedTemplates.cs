/*
 * Each constant's value is its own identifier, taken with nameof. Renaming a constant therefore
 * changes the key string, and anything that looks the key up by its old text no longer finds it.
 */
namespace UI.BusinessLogic.Mapping;

/// <summary>
/// Resource keys of the view templates a property can ask for (e.g. through PreferedTemplate).
/// </summary>
public static class PreferedTemplates
{
    /// <summary>
    /// The keys are kept in alphabetical order. Because each value equals its name, two keys cannot
    /// share a string without sharing a name, which the compiler rejects.
    /// </summary>
    public const string AlignmentFitSummaryTemplate = nameof(AlignmentFitSummaryTemplate);
    public const string BestFitErrorSetVecTemplate = nameof(BestFitErrorSetVecTemplate);
    public const string BlankControlTemplate = nameof(BlankControlTemplate);
    public const string BoolEntryLabelLeft = nameof(BoolEntryLabelLeft);
    public const string ButtonNoLabel = nameof(ButtonNoLabel);
    public const string ButtonNoLabelIgnoreLock = nameof(ButtonNoLabelIgnoreLock);
    public const string CapsuleLabelLeft = nameof(CapsuleLabelLeft);
    public const string CapsuleOverflowLabelLeft = nameof(CapsuleOverflowLabelLeft);
    public const string ColorizerTemplate = nameof(ColorizerTemplate);
    /// <summary>
    /// This key and several others here (FitToCloudIcon, MeasurementTriggerIcon, ProbedFeatureIcon,
    /// SinglePointCirclesIcon) end in Icon but are declared in this class, not in Icons, so they
    /// must be referenced from here.
    /// </summary>
    public const string ExtractedFromCloudIcon = nameof(ExtractedFromCloudIcon);
    public const string FitDetailsTemplate = nameof(FitDetailsTemplate);
    public const string FitSucceededNoResultsMessage = nameof(FitSucceededNoResultsMessage);
    public const string FitToCloudIcon = nameof(FitToCloudIcon);
    public const string GeomConstructionErrorStatisticsTemplate = nameof(GeomConstructionErrorStatisticsTemplate);
    public const string MeasurementTriggerIcon = nameof(MeasurementTriggerIcon);
    public const string ProbedFeatureIcon = nameof(ProbedFeatureIcon);
    public const string SelectableValueLabelLeft = nameof(SelectableValueLabelLeft);
    public const string SinglePointCirclesIcon = nameof(SinglePointCirclesIcon);
    public const string TextEntryLabelLeft = nameof(TextEntryLabelLeft);
    public const string TextReadOnlyLabelLeft = nameof(TextReadOnlyLabelLeft);
    public const string ToyCoordinateTemplate = nameof(ToyCoordinateTemplate);
    public const string ToyProjectedAnglesTemplate = nameof(ToyProjectedAnglesTemplate);
    public const string UpDownLabelLeft = nameof(UpDownLabelLeft);
    /// <summary>
    /// As with the rest, the string is the identifier verbatim, casing included.
    /// </summary>
    public const string WrappedPhysicalToyInputsDataTemplateWithoutXYZ = nameof(WrappedPhysicalToyInputsDataTemplateWithoutXYZ);
}
